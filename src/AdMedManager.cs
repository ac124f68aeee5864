/*
 * Mediates between Google Mobile Ads (AdMob) and Pokkt for rewarded videos and interstitials.
 * Pokkt is tried first whenever Settings.Instance.isPokktEnabled is set and Pokkt has reported a
 * cached ad; otherwise the AdMob ad is used if it is loaded. Awake configures Pokkt, starts
 * caching all four ad kinds and subscribes to the SDK events. From then on, the close and failure
 * handlers keep ads refilled through delayed reload coroutines, and each of those coroutines is
 * guarded by its own waiting flag. ShowRewardVideo stores the reward kind in RVType, and the
 * reward callback of whichever network plays the ad reads it later to decide what the game grants.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GoogleMobileAds.Api;
using Pokkt;
using Pokkt.Extensions;
using Pokkt.Models;
using UnityEngine;

public class AdMedManager : MonoBehaviour
{

    /// <summary>
    /// Backing cache for Instance.
    /// </summary>
    private static AdMedManager _Instance = null;

    private admob.Admob AdMobInstance;

    /// <summary>
    /// Set by ShowRewardVideo before an ad is shown and read by both networks' reward handlers, so
    /// a reward always applies to the most recent show request.
    /// </summary>
    private RewardVideoType RVType;

    public string PocketAppId;
    public string PocketSecurityKey;
    /// <summary>
    /// True once Pokkt reports a cached rewarded video, and cleared after a gratified "Revive"
    /// reward; it gates the Pokkt branch of the availability checks and of ShowRewardVideo.
    /// </summary>
    bool PocketRewardedVideo;
    /// <summary>
    /// True after Pokkt caches the "menu" interstitial and cleared when that interstitial closes.
    /// </summary>
    bool PocketInteristial;
    private RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;
    bool isWaitingForVideoAdCache;
    bool isWaitingForInterstitialAdCache;
    /// <summary>
    /// True from CacheRewardVideo until AdMob reports the video as loaded or failed, so
    /// IsRewardVideoAvailable does not queue another load while one is in flight.
    /// </summary>
    bool isCachingRewardedVideo;
    bool isWaitingForPocketVideoAdCache = false;
    bool isWaitingForPocketInterstitialAdCache = false;
    bool isCachingPocketRewardedVideo = false;



    public static AdMedManager Instance
    {

        get
        {
            // While no AdMobManager exists in the scene this returns null and searches again on
            // every get.
            if (_Instance == null)
            {
                _Instance = (AdMedManager)FindObjectOfType(typeof(AdMedManager));
            }

            return _Instance;
        }
    }

    private void Awake()
    {
        // Keeps the ad objects and SDK subscriptions made below alive across scene loads.
        DontDestroyOnLoad(this.gameObject);

        //POKKT SDK
        Pokkt.PokktAds.SetPokktConfig(PocketAppId, PocketSecurityKey, PokktExtensionProvider.GetExtension(), false);

        // Initialize an InterstitialAd.
        interstitial = new InterstitialAd(Settings.Instance.admobInterstitalAdId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        // Handlers are attached to this specific InterstitialAd object, which is why
        // ReloadInterstitial has to attach them again to each new object.
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailed;

        // settingup pokkt ad
        ReloadPocketInterstitial();

        //subscribe for pockt events
        PokktAds.Interstitial.AdClosedEvent += AdClosed;
        PokktAds.Interstitial.AdCachingFailedEvent += AdCachingFailed;
        PokktAds.Interstitial.AdCachingCompletedEvent += AdCached;


        // The AdMob rewarded video is an SDK-wide singleton, so one set of handlers attached here
        // serves every load made later through CacheRewardVideo.
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        CacheRewardVideo();

        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailed;
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;

        // Pokkt rewarded videos use the screen name "Revive" for caching, showing and the
        // gratified check.
        CachePocketRewardVideo();
        PokktAds.VideoAd.AdCachingFailedEvent += OnAdCachingFailed;
        PokktAds.VideoAd.AdGratifiedEvent += OnAdGratified;
        PokktAds.VideoAd.AdClosedEvent += OnAdClosed;
        PokktAds.VideoAd.AdCachingCompletedEvent += OnAdCached;
        PokktAds.VideoAd.AdDisplayedEvent += OnAdDisplay;
        PokktAds.VideoAd.AdSkippedEvent += OnAdSkipped;
    }


    /// <summary>
    /// Applied right before each Pokkt rewarded show; it disables the back button during playback.
    /// </summary>
    private void pokktConfiguration()
    {
        PokktAdPlayerViewConfig playerViewConfig = new PokktAdPlayerViewConfig();
        playerViewConfig.BackButtonDisabled = true;
        playerViewConfig.ShouldAllowSkip = false;
        playerViewConfig.DefaultSkipTime = 40; // allow skipping after given seconds
        PokktAds.SetAdPlayerViewConfig(playerViewConfig);
    }

    /// <summary>
    /// Throws away the current AdMob interstitial and builds a fresh one, then re-attaches the
    /// close and failure handlers so the reload cycle continues.
    /// </summary>
    private void ReloadInterstitial()
    {
        interstitial.Destroy();
        interstitial = new InterstitialAd(Settings.Instance.admobInterstitalAdId);
        AdRequest request = new AdRequest.Builder().Build();
        interstitial.LoadAd(request);
        interstitial.OnAdClosed += HandleInterstitialClosed;
        interstitial.OnAdFailedToLoad += HandleInterstitialFailed;
    }
    /// <summary>
    /// The result arrives asynchronously through AdCached or AdCachingFailed, which set
    /// PocketInteristial or schedule a retry.
    /// </summary>
    private void ReloadPocketInterstitial()
    {
        PokktAds.Interstitial.CacheNonRewarded("menu");
    }

    /// <summary>
    /// Checks Pokkt first and AdMob second. When neither is ready and no AdMob load is running, it
    /// also schedules an AdMob load after 1 s. Pokkt is not retried from here.
    /// </summary>
    public bool IsRewardVideoAvailable()
    {
        Debug.Log(" isPokktEnabled ::  " + Settings.Instance.isPokktEnabled + "PocketRewardedVideo "+ PocketRewardedVideo);
        if (PocketRewardedVideo && Settings.Instance.isPokktEnabled)
        {
            return true;
        }
        else if (rewardBasedVideo.IsLoaded())
        {
            Debug.Log("Is REward Available: YES");
            return true;
        }
        else
        {
            Debug.Log("Is REward Available: NO");
            if (!isCachingRewardedVideo)
                StartCoroutine(LoadVideoAdAfter(1));
            return false;
        }
    }

    /// <summary>
    /// Uses the same Pokkt-then-AdMob priority as IsRewardVideoAvailable. When neither network is
    /// ready, it only schedules an AdMob load after 5 s, and no reward callback will follow for
    /// this request.
    /// </summary>
    public void ShowRewardVideo(RewardVideoType rvt)
    {
        RVType = rvt;
        if (PocketRewardedVideo && Settings.Instance.isPokktEnabled)
        {
            Debug.Log("show Pocket reward video");
            pokktConfiguration();
            PokktAds.VideoAd.ShowRewarded("Revive");
        }
        else if (rewardBasedVideo.IsLoaded())
        {
            Debug.Log("show reward video");
            rewardBasedVideo.Show();
            
        }
        else
        {
            StartCoroutine(LoadVideoAdAfter(5));
            Debug.Log(" reward video not there");
        }
    }


    /// <summary>
    /// Has no reload side effect, unlike the rewarded check.
    /// </summary>
    public bool IsInterstitialAvailable()
    {
        if (PocketInteristial && Settings.Instance.isPokktEnabled)
        {
            Debug.Log(" IsPokktInterstitialAvailable : YES");
            return true;
        }
        else if (interstitial.IsLoaded())
        {
            Debug.Log(" IsInterstitialAvailable : YES");
            return true;
        }
        else
        {
            Debug.Log(" IsInterstitialAvailable :NO");
            return false;
        }
    }

    /// <summary>
    /// The Pokkt interstitial is shown under the screen name "menu", the same name used when it is
    /// cached.
    /// </summary>
    public void ShowInterstitial()
    {
        Debug.Log(" ShowInteristial " + PocketInteristial);
        if (PocketInteristial && Settings.Instance.isPokktEnabled)
        {
            Debug.Log(" ShowPocketInteristial  ======= ");
            PokktAds.Interstitial.ShowNonRewarded("menu");

        }
        else if (interstitial.IsLoaded())
        {
            Debug.Log(" ShowAdmobInteristial ======= ");
            interstitial.Show();
        }
        else
        {
            Debug.Log(" ShowInterstitial unavailable");
        }
    }

    /// <summary>
    /// After a close the next interstitial is requested after 1 s, and after a load failure after
    /// 10 s; while a wait is already pending, the new request is dropped.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args)
    {
        StartCoroutine(LoadInterstitialAdAfter(1));
    }
    public void HandleInterstitialFailed(object sender, AdFailedToLoadEventArgs args)
    {
        StartCoroutine(LoadInterstitialAdAfter(10));
    }
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        StartCoroutine(LoadVideoAdAfter(1));
    }


    /// <summary>
    /// Clearing the flag lets IsRewardVideoAvailable schedule a reload again later if needed.
    /// </summary>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        isCachingRewardedVideo = false;
    }

    /// <summary>
    /// Retries after 10 s, unless a delayed load is already waiting.
    /// </summary>
    public void HandleRewardBasedVideoFailed(object sender, AdFailedToLoadEventArgs args)
    {
        isCachingRewardedVideo = false;
        StartCoroutine(LoadVideoAdAfter(10));
    }

    /// <summary>
    /// Maps RVType to the game system that grants the reward. The daily bonus always passes 2, and
    /// missing managers are skipped through Unity's null check. RVT_StartAd grants nothing. A new
    /// video is requested straight away.
    /// </summary>
    public void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        switch (RVType)
        {
            case RewardVideoType.EnergyRevive:
                Settings.Instance.NotifyEnergyReviveByVideo();
                break;

            case RewardVideoType.RVT_DailyBonus:
                if (DailyBonusManager.Instance)
                {
                    StartCoroutine(DailyBonusManager.Instance.HandleDailyBonusReward(2));
                }
                break;
            case RewardVideoType.RVT_Revive:
                if (GameManager.Instance)
                {
                    GameManager.Instance.ReviveVideoWatched();
                }
                break;
            case RewardVideoType.RVT_UnlockUtilities:
                if (GameManager.Instance)
                {
                    GameManager.Instance.NotifyUtilityUnlockVideoComplete();
                }
                break;
            case RewardVideoType.RVT_StartAd:

                break;
        }
        CacheRewardVideo();
    }

    private void RewardVideoCallBack(string eventName, string msg)
    {
        if (eventName == admob.AdmobEvent.onRewarded)
        {
            switch (RVType)
            {
                case RewardVideoType.RVT_DailyBonus:
                    if (DailyBonusManager.Instance)
                    {
                        StartCoroutine(DailyBonusManager.Instance.HandleDailyBonusReward(2));
                    }
                    break;
                case RewardVideoType.RVT_Revive:
                    if (GameManager.Instance)
                    {
                        GameManager.Instance.ReviveVideoWatched();
                    }
                    break;
                case RewardVideoType.RVT_UnlockUtilities:
                    if (GameManager.Instance)
                    {
                        GameManager.Instance.NotifyUtilityUnlockVideoComplete();
                    }
                    break;
            }
            CacheRewardVideo();
        }
        else if (eventName == admob.AdmobEvent.onAdFailedToLoad)
        {
            StartCoroutine(LoadVideoAdAfter(10));
        }
    }

    /// <summary>
    /// Example: a close at 0 s starts a 1 s wait; a failure arriving at 0.5 s finds the flag set
    /// and is ignored; at 1 s the interstitial is rebuilt and the flag is cleared.
    /// </summary>
    IEnumerator LoadInterstitialAdAfter(float delay)
    {
        if (!isWaitingForInterstitialAdCache)
        {
            isWaitingForInterstitialAdCache = true;
            yield return new WaitForSeconds(delay);
            ReloadInterstitial();
            isWaitingForInterstitialAdCache = false;
        }
    }

    /// <summary>
    /// Works the same way as LoadInterstitialAdAfter, but the delayed step is CacheRewardVideo.
    /// </summary>
    IEnumerator LoadVideoAdAfter(float delay)
    {
        if (!isWaitingForVideoAdCache)
        {
            isWaitingForVideoAdCache = true;
            yield return new WaitForSeconds(delay);
            CacheRewardVideo();
            isWaitingForVideoAdCache = false;
        }
    }
    IEnumerator LoadPokktInterstitialAdAfter(float delay)
    {
        // Does nothing when Pokkt is disabled at call time, so Pokkt retries stop until another
        // event schedules one.
        if (!isWaitingForPocketInterstitialAdCache  && Settings.Instance.isPokktEnabled)
        {
            isWaitingForPocketInterstitialAdCache = true;
            yield return new WaitForSeconds(delay);
            ReloadPocketInterstitial();
            isWaitingForPocketInterstitialAdCache = false;
        }
    }

    IEnumerator LoadPokktVideoAdAfter(float delay)
    {
        if (!isWaitingForPocketVideoAdCache && Settings.Instance.isPokktEnabled)
        {
            isWaitingForPocketVideoAdCache = true;
            yield return new WaitForSeconds(delay);
            CachePocketRewardVideo();
            isWaitingForPocketVideoAdCache = false;
        }
    }

    void CacheRewardVideo()
    {
        // Stays true until HandleRewardBasedVideoLoaded or HandleRewardBasedVideoFailed clears it.
        isCachingRewardedVideo = true;
        Debug.Log(" CacheRewardVideo ");

        AdRequest request = new AdRequest.Builder().Build();

        rewardBasedVideo.LoadAd(request, Settings.Instance.admobVideoAdId);
    }
    void CachePocketRewardVideo()
    {
        isCachingPocketRewardedVideo = true;
        PokktAds.VideoAd.CacheRewarded("Revive");
    }


    void SendFakeVideoSuccess()
    {

    }
    // event receivers

    void OnAdCached(string screenName, bool isRewarded, float vc)
    {
        // Marks the Pokkt rewarded video as ready, so it is preferred over AdMob from now on.
        isCachingPocketRewardedVideo = false;
        PocketRewardedVideo = true;
    }

    void OnAdCachingFailed(string screenName, bool isRewarded, string message)
    {
        isCachingPocketRewardedVideo = false;
        // Pokkt video caching is retried after 30 s.
        StartCoroutine(LoadPokktVideoAdAfter(30));
    }

    void OnAdDisplay(string screenName, bool isRewarded)
    {

    }

    void OnAdSkipped(string screenName, bool isRewarded)
    {

    }
    void OnAdClosed(string screenName, bool isRewarded)
    {
        // Recaches the Pokkt video 5 s after it closes; the wait flag drops this request if
        // another delayed cache is already pending.
        StartCoroutine(LoadPokktVideoAdAfter(5));
    }

    /// <summary>
    /// Grants the reward only for the "Revive" screen, using the same RVType mapping as the AdMob
    /// handler. It then clears the ready flag so AdMob is used until Pokkt caches again, and
    /// requests a new video.
    /// </summary>
    void OnAdGratified(string screenName, float reward)
    {
        if (screenName != "Revive")
            return;
        switch (RVType)
        {
            case RewardVideoType.EnergyRevive:
                Settings.Instance.NotifyEnergyReviveByVideo();
                break;
            case RewardVideoType.RVT_DailyBonus:
                if (DailyBonusManager.Instance)
                {
                    StartCoroutine(DailyBonusManager.Instance.HandleDailyBonusReward(2));
                }
                break;
            case RewardVideoType.RVT_Revive:
                if (GameManager.Instance)
                {
                    GameManager.Instance.ReviveVideoWatched();
                }
                break;
            case RewardVideoType.RVT_UnlockUtilities:
                if (GameManager.Instance)
                {
                    GameManager.Instance.NotifyUtilityUnlockVideoComplete();
                }
                break;
        }
        PocketRewardedVideo = false;
        CachePocketRewardVideo();
        Debug.Log("video ad for " + screenName + " is gratified! reward received: " + reward);
    }

    /// <summary>
    /// Closing the Pokkt interstitial clears its ready flag, schedules a Pokkt recache after 1 s,
    /// and also rebuilds the AdMob interstitial immediately.
    /// </summary>
    void AdClosed(string screenName, bool isRewarded)
    {
        PocketInteristial = false;
        StartCoroutine(LoadPokktInterstitialAdAfter(1));
        ReloadInterstitial();
    }

    void AdCachingFailed(string screenName, bool isRewarded, string message)
    {
        // Pokkt interstitial caching is retried after 60 s.
        StartCoroutine(LoadPokktInterstitialAdAfter(60));
    }

    void AdCached(string screenName, bool isRewarded, float vc)
    {
        PocketInteristial = true;
    }
}
