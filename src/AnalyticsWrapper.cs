/*
 * Sends game events to AppsFlyer through one instance made on first read. Every LogEvent overload
 * ends in the dictionary form, which turns each value into a string before trackRichEvent.
 * LogEventOnce keeps a PlayerPrefs flag per event name, so a name goes out at most once while that
 * flag stays saved; LogEventFirst also asks that GameStartTime be 1 or less.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One front for the game's analytics events, sent on through the AppsFlyer SDK. LogEventOnce sends an event once per
/// install, LogEventFirst only during the first launch.
/// </summary>
public class AnalyticsWrapper
{
    static AnalyticsWrapper _instance;

    public static AnalyticsWrapper Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AnalyticsWrapper();
            }
            return _instance;
        }
    }

    public void LogEvent(string eventName)
    {
        LogEvent(eventName, new Dictionary<string, object>());
    }

    public void LogEvent(string eventName, bool value)
    {
        LogEvent(eventName, new Dictionary<string, object> { { "value", value } });
    }

    public void LogEvent(string eventName, Dictionary<string, object> parameters)
    {
        Dictionary<string, string> values = new Dictionary<string, string>();
        foreach (KeyValuePair<string, object> pair in parameters)
        {
            // Null becomes an empty string; a bool turns into "True" or "False".
            values[pair.Key] = pair.Value == null ? string.Empty : pair.Value.ToString();
        }
        AppsFlyer.trackRichEvent(eventName, values);
    }

    public void LogEventOnce(string eventName)
    {
        if (PlayerPrefs.GetInt("_logged" + eventName, 0) == 0)
        {
            PlayerPrefs.SetInt("_logged" + eventName, 1);
            LogEvent(eventName);
        }
    }

    public void LogEventFirst(string eventName)
    {
        // A missing GameStartTime reads as 0 and passes too.
        if (PlayerPrefs.GetInt("GameStartTime", 0) <= 1)
        {
            LogEventOnce(eventName);
        }
    }

    public void SetPlayerLevel(int level)
    {
        LogEvent("_playerLevel", new Dictionary<string, object> { { "level", level } });
    }
}
