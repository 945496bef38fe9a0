/*
 * Enumerations for ad formats, banner placement, clip scaling and the ad networks usable for each
 * format.
 */
namespace EasyMobile
{
    public enum AdType
    {
        Banner,
        Interstitial,
        Rewarded,
    }

    public enum BannerAdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight, 
        BottomLeft, 
        BottomRight
    }

    public enum ClipPlayerScaleMode
    {
        None = 0,
        AutoHeight = 1,
        AutoWidth = 2
    }

    public enum AdNetwork
    {
        None,
        AdColony,
        AdMob,
        Chartboost,
        Heyzap,
        UnityAds
    }

    public enum BannerAdNetwork
    {
        /// <summary>
        /// These explicit values match the implicit ones in AdNetwork, where AdMob is 2 and Heyzap
        /// is 4, so an integer cast between the two enums maps these members onto each other.
        /// </summary>
        None = 0,
        AdMob = 2,
        Heyzap = 4
    }

    public enum InterstitialAdNetwork
    {
        None,
        AdColony,
        AdMob,
        Chartboost,
        Heyzap,
        UnityAds
    }

    public enum RewardedAdNetwork
    {
        None,
        AdColony,
        AdMob,
        Chartboost,
        Heyzap,
        UnityAds
    }
}
