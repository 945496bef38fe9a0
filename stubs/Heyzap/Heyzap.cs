// Stand-in for the Heyzap ads SDK: plain stand-in; Fetch makes an ad available, showing uses it up, events print.
using System;
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string id, int flags)
        {
            Engine.Print("[ads] started id=" + id);
        }

        public static void ShowMediationTestSuite() { Engine.Print("[ads] test suite shown"); }
    }

    public class HZBannerShowOptions
    {
        public const string POSITION_BOTTOM = "bottom";
        public string Position = POSITION_BOTTOM;
    }

    public static class HZBannerAd
    {
        public static void ShowWithOptions(HZBannerShowOptions options)
        {
            Engine.Print("[ads] banner shown at " + options.Position);
        }

        public static void Hide()
        {
            Engine.Print("[ads] banner hidden");
        }
    }

    public static class HZInterstitialAd
    {
        public static bool Available;
        public static int ShownCount;

        /// <summary>
        /// Fetch here makes an ad available at once. The real SDK loads one over the network, so
        /// IsAvailable turns true only later.
        /// </summary>
        public static void Fetch() { Available = true; Engine.Print("[ads] interstitial fetched"); }
        public static bool IsAvailable() { return Available; }

        public static void Show()
        {
            if (!Available) { Engine.Print("[ads] interstitial not available"); return; }
            Available = false;
            ShownCount++;
            Engine.Print("[ads] interstitial shown");
        }
    }

    public class HZIncentivizedShowOptions
    {
        public string Tag = "default";
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);
        public static bool Available;
        public static AdDisplayListener Listener;
        public static int ShownCount;

        public static void Fetch() { Available = true; Engine.Print("[ads] rewarded fetched"); }
        public static bool IsAvailable() { return Available; }
        public static void SetDisplayListener(AdDisplayListener listener) { Listener = listener; }

        public static void ShowWithOptions(HZIncentivizedShowOptions options)
        {
            if (!Available) { Engine.Print("[ads] rewarded not available"); return; }
            Available = false;
            ShownCount++;
            Engine.Print("[ads] rewarded shown: " + options.Tag);
            // The real SDK reports these states later and may report an incomplete result. Here
            // every show reports completion.
            foreach (string state in new[] { "show", "incentivized_result_complete", "hide" })
            {
                // Each event reaches the game separately, as the SDK's native callbacks do.
                try { Listener?.Invoke(state, options.Tag); }
                catch (Exception e) { Engine.ReportException(e); }
            }
        }
    }
}
