#if UNITY_ANDROID || UNITY_IOS || UNITY_WSA || UNITY_OSX || UNITY_LINUX

using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;
using System;
using UnityEngine;

namespace GooglePlayGames
{
    internal delegate void ReportProgress(string id, double progress,
        Action<bool> callback);

    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void GetPlayerStats(IntPtr apiClientPtr, 
            Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
    }
}
#endif
