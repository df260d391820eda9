// Stand-in for the Umeng analytics Unity SDK: GetDeviceInfo answers the device info JSON for a device id made once per run.
using System;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        private static string s_DeviceInfo;

        public static string GetDeviceInfo()
        {
            if (s_DeviceInfo == null)
            {
                string id = Guid.NewGuid().ToString("N").Substring(0, 16);
                byte[] mac = new byte[6];
                new System.Random().NextBytes(mac);
                s_DeviceInfo = "{\"device_id\":\"" + id + "\",\"mac\":\"" + BitConverter.ToString(mac).Replace('-', ':').ToLowerInvariant() + "\"}";
                Debug.Log("[Umeng] device info " + s_DeviceInfo);
            }
            return s_DeviceInfo;
        }
    }
}
