// Stand-in for the AppsFlyer Unity plug-in (legacy API): keeps its settings and logs tracked events, no network.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class AppsFlyer
{
    private static string s_AppId;
    private static string s_DeviceId;

    public static void setAppsFlyerKey(string key)
    {
        Debug.Log("[AppsFlyer] dev key " + key);
    }

    public static void setAppID(string appId)
    {
        s_AppId = appId;
        Debug.Log("[AppsFlyer] app id " + appId);
    }

    public static void init(string devKey, string callbackObject)
    {
        Debug.Log("[AppsFlyer] init key " + devKey + " app " + s_AppId + " callbacks " + callbackObject + " id " + getAppsFlyerId());
    }

    /// <summary>AppsFlyer's id form: install time in ms, '-', 19 digits; made once per run.</summary>
    public static string getAppsFlyerId()
    {
        // Built from the clock and System.Random in this stub, where the AppsFlyer SDK returns the
        // id it stored for the install, so each launch here reports a different id.
        if (s_DeviceId == null)
        {
            System.Random random = new System.Random();
            StringBuilder digits = new StringBuilder();
            digits.Append(random.Next(1, 10));
            for (int i = 1; i < 19; i++)
            {
                digits.Append(random.Next(0, 10));
            }
            s_DeviceId = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + "-" + digits;
        }
        return s_DeviceId;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        StringBuilder line = new StringBuilder("[AppsFlyer] event ").Append(eventName);
        if (eventValues != null)
        {
            foreach (KeyValuePair<string, string> pair in eventValues)
            {
                line.Append(' ').Append(pair.Key).Append('=').Append(pair.Value);
            }
        }
        Debug.Log(line.ToString());
    }
}
