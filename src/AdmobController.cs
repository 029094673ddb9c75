/*
 * Runs banner, interstitial and rewarded-video ads through the Google Mobile Ads API. InitAd
 * records the unit id for a type and starts its first load, and the Load methods read that id
 * back, so a type must be initialized first. Interstitials are rebuilt after each close, and the
 * rewarded ad is reloaded after each close or failed show. The callbacks given to
 * ShowRewardBasedVideoAd are kept in fields and fired later from the rewarded event handlers,
 * which also pause and resume game time.
 */
using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdmobController
{
    Dictionary<enAdType, string> adUnitIds = new Dictionary<enAdType, string>();

    private static AdmobController admobControllerInsta = new AdmobController();
    public static AdmobController GetAdController()
    {
        return admobControllerInsta;
    }

    InterstitialAd interstitialAd;

    RewardBasedVideoAd rewardBasedVideoAd;

    BannerView bannerView;

    void LoadBannerAd()
    {
        bannerView = new BannerView(adUnitIds[enAdType.Banner], AdSize.SmartBanner, AdPosition.Bottom);
        AdRequest request = new AdRequest.Builder().Build();
        bannerView.LoadAd(request);
    }

    void LoadInterstitialAd()
    {
        // A new InterstitialAd object is made on every load, and its four handlers are attached to
        // that object, so they move with it through the reload in HandlerOnInterstitialAdClosed.
        interstitialAd = new InterstitialAd(adUnitIds[enAdType.Interstitial]);
        interstitialAd.OnAdFailedToLoad += HandlerOnInterstitialAdFailedToLoad;
        interstitialAd.OnAdOpening += HandlerOnInterstitialAdOpening;
        interstitialAd.OnAdLoaded += HandlerOnInterstitialAdLoaded;
        interstitialAd.OnAdClosed += HandlerOnInterstitialAdClosed;
        AdRequest request = new AdRequest.Builder().Build();
        interstitialAd.LoadAd(request);
    }

    void LoadRewardBasedVideoAd()
    {
        AdRequest request = new AdRequest.Builder().Build();
        rewardBasedVideoAd.LoadAd(request, adUnitIds[enAdType.Rewarded]);
    }

    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        // Dictionary.Add throws if the same ad type is initialized twice, so each type can pass
        // through InitAd only once. appId is not used here.
        adUnitIds.Add(adType, adUnitId);

        switch (adType)
        {
            case enAdType.Banner:
                LoadBannerAd();
                break;
            case enAdType.Interstitial:
                LoadInterstitialAd();
                break;
            case enAdType.Rewarded:
                // The rewarded ad is a library-wide singleton, so its handlers are attached once
                // here; a second subscription would make every handler run twice.
                rewardBasedVideoAd = RewardBasedVideoAd.Instance;
                rewardBasedVideoAd.OnAdLoaded += admobControllerInsta.HandlerOnRewardBasedVideoAdLoaded;
                rewardBasedVideoAd.OnAdFailedToLoad += admobControllerInsta.HandlerOnRewardBasedVideoAdFailedToLoad;
                rewardBasedVideoAd.OnAdOpening += admobControllerInsta.HandlerOnRewardBasedVideoAdOpening;
                rewardBasedVideoAd.OnAdStarted += admobControllerInsta.HandlerOnRewardBasedVideoAdStarted;
                rewardBasedVideoAd.OnAdClosed += admobControllerInsta.HandlerOnRewardBasedVideoAdClosed;
                rewardBasedVideoAd.OnAdRewarded += admobControllerInsta.HandlerOnRewardBasedVideoAdRewarded;
                rewardBasedVideoAd.OnAdLeavingApplication += admobControllerInsta.HandlerOnRewardBasedVideoAdLeavingApplication;
                rewardBasedVideoAd.OnAdCompleted += admobControllerInsta.HandlerOnRewardBasedVideoAdCompleted;

                LoadRewardBasedVideoAd();
                break;
            default:
                break;
        }
    }

    public void ShowInterstitialAd()
    {
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
        }
        else
        {
            Debug.Log("没有可显示的广告");
        }
    }

    AdCallBack doUserReward;
    AdCallBack doNoUserReward;
    AdCallBack doNoRewardVedioAd;
    /// <summary>
    /// The callbacks are overwritten on each call, so the handlers fire only the ones from the most
    /// recent show.
    /// </summary>
    public void ShowRewardBasedVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;

        if (rewardBasedVideoAd.IsLoaded())
        {
            rewardBasedVideoAd.Show();
        }
        else
        {
            Debug.Log("没有可显示的广告");
            // When no ad is ready, the caller is told at once through doNoRewardVedioAd, and a new
            // load starts so that a later call can succeed.
            if (doNoRewardVedioAd != null)
            {
                doNoRewardVedioAd();
            }
            LoadRewardBasedVideoAd();
        }
    }

    public void StopBanner()
    {
    }

    /// <summary>
    /// 插屏广告处理方法
    /// </summary>
    public void HandlerOnInterstitialAdOpening(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdAdOpening");
    }

    public void HandlerOnInterstitialAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdFailedToLoad");
    }

    public void HandlerOnInterstitialAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdLoaded");
    }

    public void HandlerOnInterstitialAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnInterstitialAdClosed");
        // An interstitial object can be shown only once, so it is destroyed and a new one is built
        // and loaded for the next show.
        interstitialAd.Destroy();
        LoadInterstitialAd();
    }

    /// <summary>
    /// 激励视频广告处理方法
    /// </summary>
    public void HandlerOnRewardBasedVideoAdLoaded(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdLoaded");
    }
    public void HandlerOnRewardBasedVideoAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdFailedToLoad");
    }
    public void HandlerOnRewardBasedVideoAdOpening(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdOpening");
    }

    /// <summary>
    /// This flag is reset when a video starts and set by the reward event; the close handler reads
    /// it to tell a finished video from one closed early.
    /// </summary>
    bool isVedioFinish;
    public void HandlerOnRewardBasedVideoAdStarted(object sender, System.EventArgs args)
    {
        // Stops game time while the video plays; the close handler sets it back to 1.
        Time.timeScale = 0;
        isVedioFinish = false;
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdStarted");
    }
    public void HandlerOnRewardBasedVideoAdClosed(object sender, System.EventArgs args)
    {
        Time.timeScale = 1;
        // If no reward event fired after the video started, the close counts as a skipped video
        // and doNoUserReward runs.
        if (!isVedioFinish && doNoUserReward != null)
        {
            doNoUserReward();
        }
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdClosed");
        // Starts loading the next rewarded ad so the following show has one ready.
        LoadRewardBasedVideoAd();
    }
    public void HandlerOnRewardBasedVideoAdRewarded(object sender, Reward args)
    {
        string type = args.Type;
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdRewarded: " + type);

        // Set before doUserReward runs, so the close handler that follows skips doNoUserReward.
        isVedioFinish = true;
        if (doUserReward != null)
        {
            doUserReward();
        }
    }
    public void HandlerOnRewardBasedVideoAdLeavingApplication(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdLeavingApplication");
    }
    public void HandlerOnRewardBasedVideoAdCompleted(object sender, System.EventArgs args)
    {
        Debug.Log("-----------------HandlerOnRewardBasedVideoAdCompleted");
    }
}
