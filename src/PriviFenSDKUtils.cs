using UnityEngine;

/// <summary>
/// Holds the device id the analytics SDK gave at boot and starts the SDKs that report with it.
/// </summary>
public static class PriviFenSDKUtils
{
    public static string s_appsflyerDeviceId;

    public static void Initialize()
    {
        Debug.Log("SDK device id " + s_appsflyerDeviceId + ", " + Umeng.Analytics.GetDeviceInfo());
    }
}
