using UnityEngine;

// Display density against Android's 160-dpi baseline.
public static class DeviceDisplay
{
    public static float scaleFactor
    {
        get { return Screen.dpi / 160f; }
    }
}
