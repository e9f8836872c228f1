/*
 * Shows interstitial and rewarded video ads from three networks (AdColony, Chartboost, Unity Ads)
 * through one persistent singleton. Start copies the AdColony ids for the chosen store, configures
 * each network and requests or caches a first ad; SDK callbacks then store loaded AdColony ads and
 * request or cache a new one after each close, expiry or dismissal. ShowAds and ShowAdsReward try
 * the networks in a fixed cycle that starts from a remembered network, and each successful show
 * moves that start point to the next network. Interstitials are throttled by a countdown run in
 * Update, while rewarded views from any network end in Reward, which doubles the score.
 */
using UnityEngine;
using ChartboostSDK;
using System;

public class AdsManager : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance's Awake; any later AdsManager destroys itself there, so this keeps
    /// pointing at the persistent one.
    /// </summary>
    public static AdsManager Instance { get; private set; }

    //AdColony
    public Market market;
    /// <summary>
    /// One AdColony triple (app id, interstitial zone, rewarded zone) per store; SetupAdColony
    /// copies only the triple matching market into the private fields below.
    /// </summary>
    [Space(5), Header("AdColony"), Space(5)]
    public string adcolonyAppId_GP;
    public string adcolonyZone_GP;
    public string adcolonyZoneV4VC_GP;
    [Space(5)]
    public string adcolonyAppId_Amazon;
    public string adcolonyZone_Amazon;
    public string adcolonyZoneV4VC_Amazon;

    [Space(5)]
    public string adcolonyAppId_ios;
    public string adcolonyZone_ios;
    public string adcolonyZoneV4VC_ios;
    /// <summary>
    /// Active AdColony ids; if market matches none of the three cases they stay null, and
    /// SetupAdColony then skips AdColony entirely.
    /// </summary>
    private string adcolonyAppId;
    private string adcolonyZone;
    private string adcolonyZoneV4VC;

    //UnityAds
    [Header("UnityAds"), Space(5), Space(5)]
    public string unityadsZoneV4VC = "rewardedVideo";
    /// <summary>
    /// Unity Ads placement that ShowUnity uses for interstitials; unityadsZoneV4VC is the placement
    /// for rewarded videos, whose outcome goes to HandleShowResult.
    /// </summary>
    public string unityadsDefaultZone = "video";

    /// <summary>
    /// Set by ShowAdsReward, with -1 meaning no specific type; Reward puts it back to -1 after
    /// granting.
    /// </summary>
    private int rewardType = -1;

    [Header("Show Options")]
    [Space(5), Space(5)]
    public float delayBetweenAds;

    /// <summary>
    /// Loaded AdColony ads, filled by the OnRequestInterstitial handler according to zone id; while
    /// null, the matching show method reports failure.
    /// </summary>
    private AdColony.InterstitialAd _adRegular = null;
    private AdColony.InterstitialAd _adReward = null;

    /// <summary>
    /// Network tried first on the next interstitial or rewarded call; it starts at the enum's
    /// default value and each successful show moves it one step along the cycle.
    /// </summary>
    private Ads curAdsId;
    private Ads curAdsV4VCId;

    /// <summary>
    /// Gates ShowAds and the Update countdown only; ShowAdsReward does not check it.
    /// </summary>
    public bool adsEnabled = true;

    /// <summary>
    /// Seconds left before ShowAds may show again; set to delayBetweenAds in Start and after each
    /// interstitial, then counted down in Update. With delayBetweenAds = 30, every ShowAds call
    /// within about 30 s of the last shown interstitial returns without showing.
    /// </summary>
    private float timeToShowAdsDelay;

    /// <summary>
    /// Chartboost callbacks are attached while enabled and removed in OnDisable, so a disabled or
    /// destroyed manager does not receive them.
    /// </summary>
    void OnEnable()
    {
        ChartboostSDK.Chartboost.didCompleteRewardedVideo += didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDismissInterstitial += didDismissInterstitial;
        ChartboostSDK.Chartboost.didDismissRewardedVideo += didDismissRewardedVideo;
    }

    void OnDisable()
    {
        ChartboostSDK.Chartboost.didCompleteRewardedVideo -= didCompleteRewardedVideo;
        ChartboostSDK.Chartboost.didDismissInterstitial -= didDismissInterstitial;
        ChartboostSDK.Chartboost.didDismissRewardedVideo -= didDismissRewardedVideo;
    }


    void Awake()
    {
        // A duplicate is destroyed at once, so ads and callbacks are handled by a single
        // persistent object.
        if (Instance)
        {
            DestroyImmediate(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            Instance = this;
        }

        // Reads the flag written by TurnAdsOff; when it holds the stored value, interstitials stay
        // off in this session as well, while a missing key yields the empty default and leaves
        // them on.
        string str = PlayerPrefs.GetString("nY9Eo5l", string.Empty);

        if (str.Equals("ssfo75fb"))
        {
            adsEnabled = false;
        }
    }

    void Start()
    {
        // Networks are set up before the countdown starts, so no interstitial can show in the
        // first delayBetweenAds seconds.
        SetupAdColony();
        SetupUnityAds();
        SetupChartboost();

        timeToShowAdsDelay = delayBetweenAds;
    }

    void SetupAdColony()
    {
        switch (market)
        {
            case Market.GooglePlay:

                adcolonyAppId = adcolonyAppId_GP;
                adcolonyZone = adcolonyZone_GP;
                adcolonyZoneV4VC = adcolonyZoneV4VC_GP;

                break;
            case Market.Amazon:

                adcolonyAppId = adcolonyAppId_Amazon;
                adcolonyZone = adcolonyZone_Amazon;
                adcolonyZoneV4VC = adcolonyZoneV4VC_Amazon;

                break;
            case Market.AppStore:

                adcolonyAppId = adcolonyAppId_ios;
                adcolonyZone = adcolonyZone_ios;
                adcolonyZoneV4VC = adcolonyZoneV4VC_ios;

                break;
        }



        // AdColony is configured only when an app id is set; the rewarded zone is registered only
        // if it is non-empty.
        if (adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty))
        {
            if (adcolonyZoneV4VC != null && !adcolonyZoneV4VC.Equals(string.Empty))
                AdColony.Ads.Configure(adcolonyAppId, null, new String[] { adcolonyZone, adcolonyZoneV4VC });
            else
                AdColony.Ads.Configure(adcolonyAppId, null, new String[] { adcolonyZone });


            // Each loaded ad is routed into the rewarded or regular slot by its zone id; ads from
            // other zones are ignored.
            AdColony.Ads.OnRequestInterstitial += delegate (AdColony.InterstitialAd ad)
            {

                if (ad.ZoneId == adcolonyZoneV4VC)
                {
                    _adReward = ad;
                }
                else if (ad.ZoneId == adcolonyZone)
                {
                    _adRegular = ad;
                }
            };

            // Rewards from any AdColony zone arrive here and are checked for success in
            // OnV4VCResult.
            AdColony.Ads.OnRewardGranted += delegate (String zoneId, bool success, string name, int amount)
            {
                OnV4VCResult(zoneId, success, name, amount);
            };

            // An expiring or closed ad triggers a new request for its zone, so each slot is
            // refilled after use.
            AdColony.Ads.OnExpiring += delegate (AdColony.InterstitialAd ad)
            {
                RequestInterstitialAd(ad);
            };

            AdColony.Ads.OnClosed += delegate (AdColony.InterstitialAd ad)
            {
                RequestInterstitialAd(ad);
            };

            // Initial requests for both zones; later requests come only from the expiry and close
            // handlers.
            AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC, null);
            AdColony.Ads.RequestInterstitialAd(adcolonyZone, null);
        }
    }

    /// <summary>
    /// Requests a fresh ad for whichever of the two configured zones the given ad belongs to.
    /// </summary>
    void RequestInterstitialAd(AdColony.InterstitialAd _ad)
    {
        if(_ad.ZoneId == adcolonyZoneV4VC)
        {
            AdColony.Ads.RequestInterstitialAd(adcolonyZoneV4VC, null);
        }
        else if(_ad.ZoneId == adcolonyZone)
        {
            AdColony.Ads.RequestInterstitialAd(adcolonyZone, null);
        }
    }


    void SetupUnityAds()
    {
        if (MarketUsingUnityAds())
        {
            // Unity Ads starts only on Google Play and the App Store, using the game id the
            // Advertisement class already holds.
            UnityEngine.Advertisements.Advertisement.Initialize(UnityEngine.Advertisements.Advertisement.gameId);
        }
    }

    void SetupChartboost()
    {
        // Pre-loads one rewarded video and one interstitial; the dismiss handlers cache a
        // replacement after each one is shown.
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }

    /// <summary>
    /// Shows from the named network only, with no fallback; curAdsId changes only if that network
    /// actually shows.
    /// </summary>
    public void ShowAds(Ads ads)
    {
        if (!adsEnabled)
            return;

        if (timeToShowAdsDelay > 0)
            return;

        switch (ads)
        {
            case Ads.AdColony:
                ShowAdColony();
                break;
            case Ads.Chartboost:
                ShowChartboost();
                break;
            case Ads.UnityAds:
                ShowUnity();
                break;
        }


    }

    /// <summary>
    /// Cycle is AdColony, then Chartboost, then Unity Ads, starting at curAdsId. Example: curAdsId
    /// is Chartboost, no interstitial is cached there and Unity is ready, so Unity shows and
    /// curAdsId becomes AdColony.
    /// </summary>
    public void ShowAds()
    {
        if (!adsEnabled)
            return;

        if (timeToShowAdsDelay > 0)
            return;

        switch (curAdsId)
        {
            case Ads.AdColony:
                if (!ShowAdColony())
                {
                    if (!ShowChartboost())
                    {
                        if (!ShowUnity())
                        {
                            Debug.Log("Fail");
                            // When no network was ready, the start point still advances one step,
                            // so the next call begins with a different network.
                            curAdsId = Ads.Chartboost;
                        }
                    }
                }
                break;
            case Ads.Chartboost:
                if (!ShowChartboost())
                {
                    if (!ShowUnity())
                    {
                        if (!ShowAdColony())
                        {
                            Debug.Log("Fail");
                            curAdsId = Ads.UnityAds;
                        }
                    }
                }
                break;
            case Ads.UnityAds:
                if (!ShowUnity())
                {
                    if (!ShowAdColony())
                    {
                        if (!ShowChartboost())
                        {
                            Debug.Log("Fail");
                            curAdsId = Ads.AdColony;
                        }
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Each interstitial show method, on success, moves curAdsId to the next network in the cycle
    /// and restarts the countdown.
    /// </summary>
    private bool ShowAdColony()
    {
        if (_adRegular != null)
        {
            AdColony.Ads.ShowAd(_adRegular);
            curAdsId = Ads.Chartboost;

            timeToShowAdsDelay = delayBetweenAds;

            return true;
        }

        return false;
    }

    private bool ShowUnity()
    {
        // Needs a market that uses Unity Ads and a loaded default placement.
        if (MarketUsingUnityAds() && UnityEngine.Advertisements.Advertisement.IsReady(unityadsDefaultZone))
        {
            UnityEngine.Advertisements.Advertisement.Show(unityadsDefaultZone);
            curAdsId = Ads.AdColony;

            timeToShowAdsDelay = delayBetweenAds;

            return true;
        }

        return false;
    }

    private bool ShowChartboost()
    {
        // Succeeds only if an interstitial was cached at the default location.
        if (ChartboostSDK.Chartboost.hasInterstitial(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
            curAdsId = Ads.UnityAds;

            timeToShowAdsDelay = delayBetweenAds;

            return true;
        }

        return false;
    }

    //Reward Ads

    public bool ShowAdsReward()
    {
        // Rewarded show with no specific reward type.
        return ShowAdsReward(-1);
    }


    /// <summary>
    /// Same cycle as ShowAds, but over curAdsV4VCId, without the enabled flag or the countdown, and
    /// without restarting it. True means a video started, not that it was watched; the reward
    /// arrives later through that network's callback. False means no network had a rewarded ad
    /// ready.
    /// </summary>
    public bool ShowAdsReward(int type)
    {
        rewardType = type;
        switch (curAdsV4VCId)
        {
            case Ads.AdColony:
                if (!ShowAdColonyReward())
                {
                    if (!ShowChartboostReward())
                    {
                        if (!ShowUnityReward())
                        {
                            Debug.Log("Fail");
                            curAdsV4VCId = Ads.Chartboost;
                            return false;
                        }
                    }
                }
                break;


            case Ads.Chartboost:
                if (!ShowChartboostReward())
                {
                    if (!ShowUnityReward())
                    {
                        if (!ShowAdColonyReward())
                        {
                            Debug.Log("Fail");
                            curAdsV4VCId = Ads.UnityAds;
                            return false;
                        }
                    }
                }
                break;


            case Ads.UnityAds:
                if (!ShowUnityReward())
                {
                    if (!ShowAdColonyReward())
                    {
                        if (!ShowChartboostReward())
                        {
                            Debug.Log("Fail");
                            curAdsV4VCId = Ads.AdColony;
                            return false;
                        }
                    }
                }
                break;
        }

        return true;
    }

    private bool ShowAdColonyReward()
    {
        if (_adReward != null)
        {
            AdColony.Ads.ShowAd(_adReward);
            // Rewarded shows advance curAdsV4VCId just as interstitials advance curAdsId.
            curAdsV4VCId = Ads.Chartboost;

            return true;
        }

        return false;
    }


    private bool ShowUnityReward()
    {
        if (MarketUsingUnityAds() && UnityEngine.Advertisements.Advertisement.IsReady(unityadsZoneV4VC))
        {
            // The outcome of this view is reported to HandleShowResult, which decides whether to
            // reward.
            var options = new UnityEngine.Advertisements.ShowOptions { resultCallback = HandleShowResult };
            UnityEngine.Advertisements.Advertisement.Show(unityadsZoneV4VC, options);
            curAdsV4VCId = Ads.AdColony;

            return true;
        }

        return false;
    }


    private bool ShowChartboostReward()
    {
        // Succeeds only if a rewarded video was cached at the default location.
        if (ChartboostSDK.Chartboost.hasRewardedVideo(ChartboostSDK.CBLocation.Default))
        {
            ChartboostSDK.Chartboost.showRewardedVideo(ChartboostSDK.CBLocation.Default);
            curAdsV4VCId = Ads.UnityAds;

            return true;
        }

        return false;
    }

    private void Reward()
    {
        // Shared end point of all three networks' completion callbacks; it always calls
        // DoubleScore, whatever rewardType holds.
        GameManager.inst.DoubleScore();
        rewardType = -1;
    }


    //Helpers


    private bool MarketUsingUnityAds()
    {
        // Google Play and the App Store are the only markets that use Unity Ads.
        if (market == Market.GooglePlay || market == Market.AppStore)
        {
            return true;
        }
        return false;
    }


    #region Adcolony Methods

    /// <summary>
    /// Only a successful grant rewards; zone, name and amount are ignored.
    /// </summary>
    void OnV4VCResult(string zoneId, bool success, string name, int amount)
    {
        //Use these parameters to reward the user if the ad request was successfully completed
        if (success)
        {
            //Reward User

            Reward();
        }
    }

    #endregion


    #region Chartboost Methods

    /// <summary>
    /// Completion alone triggers Reward; the reward amount Chartboost passes is ignored.
    /// </summary>
    void didCompleteRewardedVideo(CBLocation location, int reward)
    {
        //Give reward here!
        Reward();
    }


    #endregion


    #region Unity Ads Methods
    private void HandleShowResult(UnityEngine.Advertisements.ShowResult result)
    {
        // Only a finished view rewards; skipped or failed views give nothing.
        switch (result)
        {
            case UnityEngine.Advertisements.ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                Reward();
                break;
            case UnityEngine.Advertisements.ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case UnityEngine.Advertisements.ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

    #endregion

    void didDismissInterstitial(CBLocation location)
    {
        // Caches the next interstitial so a later hasInterstitial check can succeed.
        ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Default);
    }

    void didDismissRewardedVideo(CBLocation location)
    {
        // Caches the next rewarded video so a later hasRewardedVideo check can succeed.
        ChartboostSDK.Chartboost.cacheRewardedVideo(ChartboostSDK.CBLocation.Default);
    }


    void Update()
    {
        // While ads are disabled the countdown is frozen.
        if (!adsEnabled)
            return;

        if (timeToShowAdsDelay > 0)
        {
            timeToShowAdsDelay -= Time.deltaTime;
            // Clamped so the > 0 checks see exactly 0: with 0.5 s left and a 0.6 s frame, it
            // reaches -0.1 and is set to 0.
            if (timeToShowAdsDelay < 0)
                timeToShowAdsDelay = 0;
        }
    }

    public void TurnAdsOff()
    {
        // Turns interstitials off now and, through the flag Awake reads, in later sessions;
        // rewarded ads are not affected.
        this.adsEnabled = false;
        PlayerPrefs.SetString("nY9Eo5l", "ssfo75fb");
    }
}
