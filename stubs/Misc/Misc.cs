// Stand-in for small plug-in types (RippleEffect, Google Play services types) and the reset of every plug-in stand-in.
using System.Collections.Generic;

public class RippleEffect : UnityEngine.MonoBehaviour
{
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status { }
    public class PendingResult<R> { }
    public class GoogleApiClient { }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats { }
    public class Stats_LoadPlayerStatsResultObject { }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void ResetPlugins()
        {
            Heyzap.HZInterstitialAd.Available = false;
            Heyzap.HZInterstitialAd.ShownCount = 0;
            Heyzap.HZIncentivizedAd.Available = false;
            Heyzap.HZIncentivizedAd.Listener = null;
            Heyzap.HZIncentivizedAd.ShownCount = 0;
            EasyMobile.IAPManager.HostReset();
            EasyMobile.GameServiceManager.SignedIn = false;
            EasyMobile.GameServiceManager.Scores.Clear();
            EasyMobile.MobileNativeRatingRequest.RequestCount = 0;
            iOSHapticFeedback.Instance = null;
            AndroidDevice.InstalledPackages = new HashSet<string>();
        }
    }
}
