/*
 * Wraps the MoPub Android SDK for one interstitial and one rewarded-video unit whose IDs come from
 * the global config. Start fills the unit arrays, adds each unit to the loaded and shown maps as
 * false, then starts the SDK; the SdkInitialized event sends the first ad requests. The loaded map
 * turns true on AdLoaded and false on dismissal, and it decides which units are requested and
 * which are shown. The Show methods store the caller's callback in a static field, which is then
 * called by a timed Invoke or by the dismissal handler, and every dismissal triggers a new
 * request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class MopubADManager : Singleton<MopubADManager>
{
    /// <summary>
    /// Read only by AutoRestartRewardGame: BuySong makes it report false, any other value true.
    /// </summary>
    public enum ShowADType {
        GameContinue,BuySong
    }
    public enum ShowADGameType {
        endless, single
    }

    public ShowADType showADtype;

    public ShowADGameType showADGametype;

    private static bool IsAdUnitArrayNullOrEmpty(ICollection<string> adUnitArray)
    {
        return adUnitArray == null || adUnitArray.Count == 0;
    }

    /// <summary>
    /// Dictionary.Add throws on a key that is already present, so this may run only once per unit,
    /// and the interstitial and rewarded IDs must differ.
    /// </summary>
    private void AddAdUnitsToStateMaps(IEnumerable<string> adUnits)
    {
        foreach (var adUnit in adUnits)
        {
            _adUnitToLoadedMapping.Add(adUnit, false);
            _adUnitToShownMapping.Add(adUnit, false);

        }
    }




    /// <summary>
    /// (<c>MoPub</c> event handler.
    /// </summary>
    public void SdkInitialized()
    {
        _canCollectPersonalInfo = MoPubAndroid.CanCollectPersonalInfo;
        _currentConsentStatus = MoPubAndroid.CurrentConsentStatus;
        _shouldShowConsentDialog = MoPubAndroid.ShouldShowConsentDialog;
        _isGdprApplicable = MoPubAndroid.IsGdprApplicable;
        ReqeustRewardedVideo();
        RequestInterstitialAd();
    }
    /// <summary>
    /// Waits one second, then asks for interstitials again.
    /// </summary>
    IEnumerator WaitRequestInterstitialAd()
    {
        yield return new WaitForSeconds(1f);
        RequestInterstitialAd();

    }
    #region MoPub Event Handlers

    /// <summary>
    /// Receives the ConsentStatusChanged from the MoPub SDK
    /// </summary>
    public void ConsentStatusChanged(MoPubBase.Consent.Status newStatus, bool canCollectPersonalInfo)
    {
        _canCollectPersonalInfo = canCollectPersonalInfo;
        _currentConsentStatus = newStatus;
        _shouldShowConsentDialog = MoPubAndroid.ShouldShowConsentDialog;
        _status = "Consent status changed";
    }


    /// <summary>
    /// Handler for when reward video has new rewards to display
    /// </summary>
    public void LoadAvailableRewards(string adUnitId, List<MoPubBase.Reward> availableRewards)
    {
        // The old list is removed first, so a null list leaves no entry for the unit.
        _adUnitToRewardsMapping.Remove(adUnitId);

        if (availableRewards != null)
        {
            _adUnitToRewardsMapping[adUnitId] = availableRewards;
        }
    }

    /// <summary>
    /// Loaded the specified adUnit.
    /// </summary>
    /// <param name="height">Height.</param>
    /// <param name="adUnitId">Ad unit.</param>
    public void BannerLoaded(string adUnitId, float height)
    {
        // A banner counts as both loaded and shown.
        AdLoaded(adUnitId);
        _adUnitToShownMapping[adUnitId] = true;
    }

    /// <summary>
    /// Loaded the specified adUnit.
    /// </summary>
    /// <param name="adUnit">Ad unit.</param>
    public void AdLoaded(string adUnit)
    {
        _adUnitToLoadedMapping[adUnit] = true;
        if (System.Array.IndexOf(_rewardedVideoAdUnits, adUnit) >= 0)
            isShowRewardedVideo = true;
        else
            isShowInterstitialAd = true;
        _status = "Loaded " + adUnit;
    }

    /// <summary>
    /// Failed to load.
    /// </summary>
    /// <param name="error">Error.</param>
    public void AdFailed(string error)
    {
        _status = "Error: " + error;
    }

    /// <summary>
    /// Dismissed the specified adUnit.
    /// </summary>
    /// <param name="adUnit">Ad unit.</param>
    public void InAdDismissed(string adUnit)
    {
        // The loaded flag is cleared before the new request, because RequestInterstitialAd skips
        // units still marked as loaded. The ad ran, so the failure fallback must not call back again.
        CancelInvoke("AutoRestartInterstitialGame");
        AdDismissed(adUnit);
        if (_handleFinishedIn != null)
        {
            _handleFinishedIn();
        }
        isShowInterstitialAd = false;
        RequestInterstitialAd();
    }
    /// <summary>
    /// Dismissed the specified adUnit.
    /// </summary>
    /// <param name="adUnit">Ad unit.</param>
    public void AdDismissed(string adUnit)
    {
        // With the flag false the unit can be requested and is no longer picked by the Show
        // methods.
        _adUnitToLoadedMapping[adUnit] = false;
        _status = string.Empty;
    }
    /// <summary>
    /// Dismissed the specified adUnit.
    /// </summary>
    /// <param name="adUnit">Ad unit.</param>
    public void VidioAdDismissed(string adUnit)
    {
        AdDismissed(adUnit);
        // isShowOver is true only if ShowRewardedVideoFinish ran before this dismissal, so the
        // callback gets true when the video was watched to the end and false when it was closed
        // early.
        if (!isShowOver)
        {
            Debug.Log("[MopubADManager][VidioAdDismissed]!!!!!!isShowOver");
            if (!ReferenceEquals(_handleFinished, null))
            {
                _handleFinished(false);
            }
            Debug.Log("[MopubADManager][VidioAdDismissed]!!!!!!isShowOverEND");
        }
        else
        {
            if (!ReferenceEquals(_handleFinished, null))
            {
                _handleFinished(true);
                Debug.Log("[MopubADManager][VidioAdDismissed]notnull");
            }
            else
            {
                Debug.Log("[MopubADManager][VidioAdDismissed]isnull");
            }

            isShowOver = false;
        }
        // Clearing the callback stops AutoRestartRewardGame or a later dismissal from calling it
        // again.
        _handleFinished = null;

        ReqeustRewardedVideo();

    }
    /// <summary>
    /// The video plays, so only its dismissal reports; the failure fallback is called off.
    /// </summary>
    public void VidioAdShown(string adUnit)
    {
        CancelInvoke("AutoRestartRewardGame");
    }

    public bool ConsentDialogLoaded
    {
        // The getter is private, so other code can only set the value; setting it to true updates
        // the status text.
        private get { return _consentDialogLoaded; }
        set
        {
            _consentDialogLoaded = value;
            if (_consentDialogLoaded)
            {
                _status = "Consent dialog loaded";
            }
        }
    }


    #endregion

    private bool _consentDialogLoaded;
    private bool _canCollectPersonalInfo;
    private MoPubBase.Consent.Status _currentConsentStatus;
    private bool _shouldShowConsentDialog;
    /// <summary>
    /// Set by ShowRewardedVideoFinish and reset after VidioAdDismissed reports a success.
    /// </summary>
    private bool isShowOver;
    public bool isShowInterstitialAd;
    public bool isShowRewardedVideo;
    private int showInterstitialAdNum;
    private int showRewardedVideoNum;
    private int requestInterstitialAdNum;
    private int requestRewardedVideoNum;
    /// <summary>
    /// Keyed by ad unit ID; reading a unit that Start did not add throws KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<string, bool> _adUnitToLoadedMapping = new Dictionary<string, bool>();
    private readonly Dictionary<string, bool> _adUnitToShownMapping = new Dictionary<string, bool>();
    private readonly Dictionary<string, List<MoPubBase.Reward>> _adUnitToRewardsMapping = new Dictionary<string, List<MoPubBase.Reward>>();
    private System.Nullable<bool> _isGdprApplicable = false;
    private string _status = string.Empty;

    private string[] _interstitialAdUnits;
    private string[] _rewardedVideoAdUnits;
    /// <summary>
    /// Static, so only one pending callback exists per ad format, and each new Show call replaces
    /// the previous one.
    /// </summary>
    private static CommonDelegate.DelegateVoid_Bool _handleFinished;
    private static System.Action _handleFinishedIn;
    public void InitData()
    {
        // The SDK is initialized with the first rewarded unit, so Start must fill
        // _rewardedVideoAdUnits before this runs.
        var rewardedAdUnit = _rewardedVideoAdUnits[0];
        MoPubBase.RewardedNetwork[] networks = { MoPubBase.RewardedNetwork.Facebook, MoPubBase.RewardedNetwork.AdMob, MoPubBase.RewardedNetwork.Unity };
        MoPubAndroid.InitializeSdk(new MoPubBase.SdkConfiguration { AdUnitId = rewardedAdUnit, NetworksToInit = networks });
        MoPubAndroid.LoadInterstitialPluginsForAdUnits(_interstitialAdUnits);
        MoPubAndroid.LoadRewardedVideoPluginsForAdUnits(_rewardedVideoAdUnits);
    }

    public void RequestInterstitialAd()
    {
        // Only units not already loaded are requested; the analytics event is logged on every
        // call, even when nothing is requested.
        foreach (var adUnit in _interstitialAdUnits)
        {
            if (!(_adUnitToLoadedMapping[adUnit]))
            {
                MoPubAndroid.RequestInterstitialAd(adUnit, string.Empty, string.Empty);
            }
        }

        AnalyticsWrapper.Instance.LogEvent("_requestInterstitialAd");
    }
    public void ShowInterstitialAd(System.Action handleFinished)
    {

        bool isShow = false;
        _handleFinishedIn = handleFinished;

        // AutoRestartInterstitialGame runs 0.2 seconds later unless no ad is shown or the ad is
        // dismissed first; it calls the stored callback and then clears it.
        Invoke("AutoRestartInterstitialGame", 0.2f);

        foreach (var adUnit in _interstitialAdUnits)
        {
            if (_adUnitToLoadedMapping[adUnit])
            {
                Debug.Log("[MopubADManager] Showingstart");
                MoPubAndroid.ShowInterstitialAd(adUnit);
                Debug.Log("[MopubADManager] ShowInterstitialAdFinish");
                Debug.Log("[MopubADManager] will auto restart in 2 seconds.");
                Debug.Log("Showingend");
                AnalyticsWrapper.Instance.LogEvent("_showInterstitialAd");
                isShowInterstitialAd = false;
                isShow = true;
                break;
            }
        }
        // With no loaded unit the callback is called at once (and only then) and a new request is sent.
        if (!isShow)
        {
            Debug.Log("[MopubADManager][ShowInterstitialAd] !isShow");
            CancelInvoke("AutoRestartInterstitialGame");
            _handleFinishedIn();
            RequestInterstitialAd();
        }
    }

    private float _adRequestTime;
    /// <summary>
    /// Returns false as soon as any rewarded unit is loaded; with the single configured unit this
    /// is simply the inverse of its loaded flag.
    /// </summary>
    public bool IsCanReqeustRewardedVideo()
    {
        bool isCanRequest = true;
        foreach (var adUnit in _rewardedVideoAdUnits)
        {
            if (_adUnitToLoadedMapping[adUnit])
            {
                isCanRequest = false;
                break;
            }
        }
        return isCanRequest;
    }
    // 预加载激励视频广告
    public void ReqeustRewardedVideo()
    {
        Debug.Log("[MopubADManager] ReqeustRewardedVideo Start");
        // Logged before the check, so the event is counted even when the request is skipped.
        AnalyticsWrapper.Instance.LogEvent("_requestRewardedVideo");

        if (!IsCanReqeustRewardedVideo()) {
            Debug.Log("[MopubADManager] ReqeustRewardedVideo !IsCanReqeustRewardedVideo()");
            return;
        }
        foreach (var adUnit in _rewardedVideoAdUnits)
        {
            Debug.Log("[MopubADManager] ReqeustRewardedVideo foreach " );
            if (!(_adUnitToLoadedMapping[adUnit]))
            {
                Debug.Log("[MopubADManager] ReqeustRewardedVideo foreach !_adUnitToLoadedMapping" );
                MoPubAndroid.RequestRewardedVideo(adUnit, null, null, null, 99999, 99999, null);
            }
        }

    }
    public void ShowRewardedVideo(CommonDelegate.DelegateVoid_Bool handleFinished)
    {
        bool isShow = false;
        _handleFinished = handleFinished;

        // AutoRestartRewardGame runs 0.5 seconds later unless no video is shown or the shown one
        // starts playing first.
        Invoke("AutoRestartRewardGame", 0.5f);
        foreach (var adUnit in _rewardedVideoAdUnits)
        {
            if (_adUnitToLoadedMapping[adUnit] )
            {
                isShow = true;
                Debug.Log("[MopubADManager] isShow = true");
                MoPubAndroid.ShowRewardedVideo(adUnit, null);
                Debug.Log("[MopubADManager] ShowRewardedVideoFinish");
                Debug.Log("[MopubADManager] will auto restart in 2 seconds.");
                AnalyticsWrapper.Instance.LogEvent("_showRewardedVideo");
				Debug.Log("_firstShowRestartVideo首次复活成功弹出广告人数");

                isShowRewardedVideo = false;
            }
        }
        // With no loaded unit the caller gets false at once (and only then) and a new request is sent.
        if (!isShow)
        {
            Debug.Log("!isShow");
            CancelInvoke("AutoRestartRewardGame");

            if(!ReferenceEquals(_handleFinished, null))
            {
                _handleFinished(false);
            }
            else
            {
                Debug.Log("object.ReferenceEquals(_handleFinished, null)");
            }

            ReqeustRewardedVideo();
        }
    }
    private void AutoRestartRewardGame()
    {
        // The callback is not cleared here, so it can still be called by VidioAdDismissed; if that
        // handler has already cleared it, nothing is reported and only the log line runs.
        if (!ReferenceEquals(_handleFinished, null))
        {
            if (showADtype == ShowADType.BuySong)
            {
                _handleFinished(false);
            }
            else
            {
                _handleFinished(true);
            }

        }
          Debug.Log("[MopubADManager] Rewarded Ad failed to show. Auto restart now");


    }

    private void AutoRestartInterstitialGame()
    {
        // Calls the stored interstitial callback and then clears it.
        _handleFinishedIn();
        _handleFinishedIn = null;
        Debug.Log("[MopubADManager] Interstitial Ad failed to show. Auto restart now");
    }
    IEnumerator WaitRequestReqeustRewardedVideo()
    {
        yield return new WaitForSeconds(1f);
        ReqeustRewardedVideo();

    }
    /// <summary>
    /// The unit, label and amount are ignored; this only marks the video as completed for
    /// VidioAdDismissed.
    /// </summary>
    public void ShowRewardedVideoFinish(string adUnitId, string label, float amount)
    {
        isShowOver = true;
    }

    void Awake()
    {
        MoPubManager.OnSdkInitializedEvent += SdkInitialized;
        MoPubManager.OnInterstitialLoadedEvent += AdLoaded;
        MoPubManager.OnRewardedVideoLoadedEvent += AdLoaded;
        MoPubManager.OnInterstitialFailedEvent += AdFailed;
        MoPubManager.OnRewardedVideoFailedEvent += AdFailed;
        MoPubManager.OnInterstitialDismissedEvent += InAdDismissed;
        MoPubManager.OnRewardedVideoShownEvent += VidioAdShown;
        MoPubManager.OnRewardedVideoReceivedRewardEvent += ShowRewardedVideoFinish;
        MoPubManager.OnRewardedVideoClosedEvent += VidioAdDismissed;
    }

    void OnDestroy()
    {
        MoPubManager.OnSdkInitializedEvent -= SdkInitialized;
        MoPubManager.OnInterstitialLoadedEvent -= AdLoaded;
        MoPubManager.OnRewardedVideoLoadedEvent -= AdLoaded;
        MoPubManager.OnInterstitialFailedEvent -= AdFailed;
        MoPubManager.OnRewardedVideoFailedEvent -= AdFailed;
        MoPubManager.OnInterstitialDismissedEvent -= InAdDismissed;
        MoPubManager.OnRewardedVideoShownEvent -= VidioAdShown;
        MoPubManager.OnRewardedVideoReceivedRewardEvent -= ShowRewardedVideoFinish;
        MoPubManager.OnRewardedVideoClosedEvent -= VidioAdDismissed;
    }

    // Use this for initialization
    void Start()
    {
        // The order matters: the arrays must be filled and registered in the maps before InitData
        // reads them.
        _interstitialAdUnits = new string[] { Singleton<Preboot>.Instance.GlobalConfigDict["Android-InterstitialAdID"].stringValue };
        _rewardedVideoAdUnits = new string[] { Singleton<Preboot>.Instance.GlobalConfigDict["Android-RewardedVideoAdID"].stringValue };
        AddAdUnitsToStateMaps(_interstitialAdUnits);
        AddAdUnitsToStateMaps(_rewardedVideoAdUnits);
        InitData();
    }
}
