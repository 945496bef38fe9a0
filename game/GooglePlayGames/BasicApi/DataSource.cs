#if UNITY_ANDROID || UNITY_IOS || UNITY_WSA || UNITY_OSX || UNITY_LINUX

namespace GooglePlayGames.BasicApi
{
	public enum DataSource
	{
		ReadCacheOrNetwork = 0,
		ReadNetworkOnly = 1,
	}
}
#endif
