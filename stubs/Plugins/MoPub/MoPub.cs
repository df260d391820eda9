// Stand-in for the MoPub Unity SDK 5.x: ad units that load when requested and, when shown, run to their end, no network.
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoPubBase
{
    public const double LatLongSentinel = 99999.0;

    public enum RewardedNetwork
    {
        AdMob,
        Facebook,
        Unity
    }

    public static class Consent
    {
        public enum Status
        {
            Unknown,
            Denied,
            DoNotTrack,
            PotentialWhitelist,
            Consented
        }
    }

    public class SdkConfiguration
    {
        public string AdUnitId;
        public RewardedNetwork[] NetworksToInit;
    }

    public class LocalMediationSetting : Dictionary<string, object>
    {
    }

    public struct Reward
    {
        public string Label;
        public int Amount;
    }
}

/// <summary>The SDK calls; answers come as MoPubManager events on later engine frames.</summary>
public class MoPubAndroid : MoPubBase
{
    // The stand-in device is outside the GDPR area, so consent is not asked for.
    public static bool CanCollectPersonalInfo
    {
        get { return true; }
    }

    public static Consent.Status CurrentConsentStatus
    {
        get { return Consent.Status.Unknown; }
    }

    public static bool ShouldShowConsentDialog
    {
        get { return false; }
    }

    public static bool? IsGdprApplicable
    {
        get { return MoPubManager.IsSdkInitialized ? (bool?)false : null; }
    }

    public static void InitializeSdk(SdkConfiguration config)
    {
        MoPubManager.InitializeSdk(config.AdUnitId);
    }

    public static void LoadInterstitialPluginsForAdUnits(string[] adUnitIds)
    {
        MoPubManager.AddUnits(adUnitIds, false);
    }

    public static void LoadRewardedVideoPluginsForAdUnits(string[] adUnitIds)
    {
        MoPubManager.AddUnits(adUnitIds, true);
    }

    public static void RequestInterstitialAd(string adUnitId, string keywords = "", string userDataKeywords = "")
    {
        MoPubManager.Request(adUnitId, false);
    }

    public static void RequestRewardedVideo(string adUnitId, List<LocalMediationSetting> mediationSettings = null,
        string keywords = null, string userDataKeywords = null, double latitude = LatLongSentinel,
        double longitude = LatLongSentinel, string customerId = null)
    {
        MoPubManager.Request(adUnitId, true);
    }

    public static void ShowInterstitialAd(string adUnitId)
    {
        MoPubManager.Show(adUnitId, false);
    }

    public static void ShowRewardedVideo(string adUnitId, string customData = null)
    {
        MoPubManager.Show(adUnitId, true);
    }
}

/// <summary>
/// The SDK's event hub (a hidden object, as the SDK's own MoPubManager). A request loads on the next frame, or fails
/// there when the SDK is not initialized or the unit's plug-in was not loaded; a shown interstitial raises Shown, then
/// Dismissed; a shown rewarded video raises Shown, ReceivedReward, then Closed; one frame apart. The event types fit
/// MopubADManager's handlers: OnSdkInitializedEvent has no argument and the Failed events pass only the error text.
/// </summary>
public class MoPubManager : MonoBehaviour
{
    public static event Action OnSdkInitializedEvent;
    public static event Action<string> OnInterstitialLoadedEvent;
    public static event Action<string> OnInterstitialFailedEvent;
    public static event Action<string> OnInterstitialShownEvent;
    public static event Action<string> OnInterstitialDismissedEvent;
    public static event Action<string> OnRewardedVideoLoadedEvent;
    public static event Action<string> OnRewardedVideoFailedEvent;
    public static event Action<string> OnRewardedVideoShownEvent;
    public static event Action<string, string, float> OnRewardedVideoReceivedRewardEvent;
    public static event Action<string> OnRewardedVideoClosedEvent;

    private static readonly MoPubBase.Reward s_Reward = new MoPubBase.Reward { Label = "Reward", Amount = 1 };
    private static readonly HashSet<string> s_InterstitialUnits = new HashSet<string>();
    private static readonly HashSet<string> s_RewardedUnits = new HashSet<string>();
    private static readonly HashSet<string> s_LoadedUnits = new HashSet<string>();
    private static readonly List<KeyValuePair<int, Action>> s_Pending = new List<KeyValuePair<int, Action>>();
    private static MoPubManager s_Instance;

    internal static bool IsSdkInitialized { get; private set; }

    internal static void InitializeSdk(string adUnitId)
    {
        Debug.Log("[MoPub] initializing with ad unit " + adUnitId);
        Schedule(1, () =>
        {
            IsSdkInitialized = true;
            if (OnSdkInitializedEvent != null)
            {
                OnSdkInitializedEvent();
            }
        });
    }

    internal static void AddUnits(string[] adUnitIds, bool rewarded)
    {
        (rewarded ? s_RewardedUnits : s_InterstitialUnits).UnionWith(adUnitIds);
    }

    internal static void Request(string adUnitId, bool rewarded)
    {
        string error = null;
        if (!IsSdkInitialized)
        {
            error = "SDK not initialized";
        }
        else if (!(rewarded ? s_RewardedUnits : s_InterstitialUnits).Contains(adUnitId))
        {
            error = "no plug-in loaded for ad unit " + adUnitId;
        }
        Schedule(1, () =>
        {
            if (error != null)
            {
                Raise(rewarded ? OnRewardedVideoFailedEvent : OnInterstitialFailedEvent, error);
                return;
            }
            s_LoadedUnits.Add(adUnitId);
            Raise(rewarded ? OnRewardedVideoLoadedEvent : OnInterstitialLoadedEvent, adUnitId);
        });
    }

    internal static void Show(string adUnitId, bool rewarded)
    {
        if (!s_LoadedUnits.Remove(adUnitId))
        {
            Debug.LogWarning("[MoPub] ad unit " + adUnitId + " is not loaded");
            return;
        }
        Debug.Log("[MoPub] showing " + (rewarded ? "rewarded video " : "interstitial ") + adUnitId);
        if (!rewarded)
        {
            Schedule(1, () => Raise(OnInterstitialShownEvent, adUnitId));
            Schedule(2, () => Raise(OnInterstitialDismissedEvent, adUnitId));
            return;
        }
        Schedule(1, () => Raise(OnRewardedVideoShownEvent, adUnitId));
        Schedule(2, () =>
        {
            if (OnRewardedVideoReceivedRewardEvent != null)
            {
                OnRewardedVideoReceivedRewardEvent(adUnitId, s_Reward.Label, s_Reward.Amount);
            }
        });
        Schedule(3, () => Raise(OnRewardedVideoClosedEvent, adUnitId));
    }

    private static void Raise(Action<string> handler, string value)
    {
        if (handler != null)
        {
            handler(value);
        }
    }

    /// <summary>Runs the action on the engine frame that comes <paramref name="frames"/> frames after this one.</summary>
    private static void Schedule(int frames, Action action)
    {
        if (s_Instance == null)
        {
            GameObject go = new GameObject("MoPubManager");
            DontDestroyOnLoad(go);
            s_Instance = go.AddComponent<MoPubManager>();
        }
        s_Pending.Add(new KeyValuePair<int, Action>(Time.frameCount + frames, action));
    }

    private void Update()
    {
        List<KeyValuePair<int, Action>> due = s_Pending.FindAll(p => p.Key <= Time.frameCount);
        s_Pending.RemoveAll(p => p.Key <= Time.frameCount);
        foreach (KeyValuePair<int, Action> item in due)
        {
            item.Value();
        }
    }
}
