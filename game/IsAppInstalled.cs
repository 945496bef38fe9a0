/*
 * Each check asks the current Android activity's package manager for a launch intent for a fixed
 * package id. A non-null intent counts as installed, so an app with no launchable activity reads
 * as absent.
 */
using UnityEngine;

// Asks Android's package manager whether a social app is installed.
public static class IsAppInstalled
{
    public static bool IsFBInstalled()
    {
        return IsInstalled("com.facebook.katana");
    }

    public static bool IsTwitterInstalled()
    {
        return IsInstalled("com.twitter.android");
    }

    public static bool IsInstagramInstalled()
    {
        return IsInstalled("com.instagram.android");
    }

    static bool IsInstalled(string bundleId)
    {
        AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        return activity.Call<AndroidJavaObject>("getPackageManager").Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleId) != null;
    }
}
