/*
 * Forwards every ad request to the AndroidAdController singleton, renaming two calls on the way:
 * ShowInterstitialAd goes to ShowInteractionAd, and ShowRewardBasedVideoAd goes to
 * ShowRewardVideoAd.
 */
using UnityEngine;

public class AdController
{
    /// <summary>
    /// This is the shared entry point; the class holds no state, so every instance behaves the
    /// same.
    /// </summary>
    public static AdController adControllerInsta = new AdController();

    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        AndroidAdController.GetAdController().InitAd(adType, appId, adUnitId);
    }

    public void ShowInterstitialAd()
    {
        AndroidAdController.GetAdController().ShowInteractionAd();
    }

    public void ShowFullScreenAd()
    {
        AndroidAdController.GetAdController().ShowFullScreenAd();
    }

    public void ShowRewardBasedVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        AndroidAdController.GetAdController().ShowRewardVideoAd(doUserReward, doNoUserReward, doNoRewardVedioAd);
    }

    public void StopBanner()
    {
        AndroidAdController.GetAdController().StopBanner();
    }
}
