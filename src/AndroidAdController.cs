/*
 * Sends ad calls to the Android activity through JNI, each public method invoking a Java method by
 * name on the current Unity activity. The single instance lives on a generated GameObject. The
 * three callbacks from ShowRewardVideoAd are kept in fields and later run by the three Do methods
 * at the end.
 */
using UnityEngine;

/// <summary>
/// Takes a type argument and stores nothing; it only lets methods be marked with it.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type) { }
}

public class AndroidAdController : MonoBehaviour
{
    private static AndroidAdController csjAdControllerInsta;
    /// <summary>
    /// Creates the instance on first use, on a new GameObject with a fixed name. AddComponent runs
    /// Awake immediately, so mJo is already set before this returns.
    /// </summary>
    public static AndroidAdController GetAdController()
    {
        if (csjAdControllerInsta == null)
        {
            GameObject obj = new GameObject();
            obj.name = "CSJAdController";
            csjAdControllerInsta = obj.AddComponent<AndroidAdController>();
        }
        return csjAdControllerInsta;
    }

    /// <summary>
    /// 成功播放回调
    /// </summary>
    public AdCallBack doUserReward;

    /// <summary>
    /// 没有播放完回调
    /// </summary>
    public AdCallBack doNoUserReward;

    /// <summary>
    /// 没有相应广告回调
    /// </summary>
    public AdCallBack doNoRewardVedioAd;

    private static AndroidJavaClass mJc;
    private static AndroidJavaObject mJo;

    private void Awake()
    {
        // Reads UnityPlayer's static currentActivity; every Java call below goes to this object.
        mJc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mJo = mJc.GetStatic<AndroidJavaObject>("currentActivity");
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// 初始化广告
    /// </summary>
    public void InitAd(enAdType adType, string appId, string adUnitId)
    {
        // Each ad type is passed to the Java InitAd as a fixed string code along with appId and
        // adUnitId; unlisted types send nothing.
        switch (adType)
        {
            case enAdType.Banner:
                mJo.Call("InitAd", "1", appId, adUnitId);
                break;
            case enAdType.Interstitial:
                mJo.Call("InitAd", "2", appId, adUnitId);
                break;
            case enAdType.Rewarded:
                mJo.Call("InitAd", "3", appId, adUnitId);
                break;
            case enAdType.FullScreenAd:
                mJo.Call("InitAd", "4", appId, adUnitId);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="doUserReward">视频播放完全</param>
    /// <param name="doNoUserReward">视频没有播放完全</param>
    /// <param name="doNoRewardVedioAd">没有广告</param>
    public void ShowRewardVideoAd(AdCallBack doUserReward, AdCallBack doNoUserReward, AdCallBack doNoRewardVedioAd)
    {
        // The callbacks are stored before the Java call, so they are in place whenever a verify
        // method runs; a later call replaces them.
        this.doUserReward = doUserReward;
        this.doNoUserReward = doNoUserReward;
        this.doNoRewardVedioAd = doNoRewardVedioAd;

        mJo.Call("ShowRewardVideoAd");
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    public void ShowInteractionAd()
    {
        mJo.Call("ShowInteractionAd");
    }

    /// <summary>
    /// 显示全屏广告
    /// </summary>
    public void ShowFullScreenAd()
    {
        mJo.Call("ShowFullScreenVideoAd");
    }

    /// <summary>
    /// 停止播放广告
    /// </summary>
    public void StopBanner()
    {
        mJo.Call("StopBanner");
    }

    /// <summary>
    /// Runs the reward callback from the latest ShowRewardVideoAd and does nothing if it was null;
    /// the two methods below work the same way for the other callbacks.
    /// </summary>
    public void DoRewardVerify()
    {
        if (doUserReward != null)
        {
            doUserReward();
        }
    }

    public void DoNotRewardVerify()
    {
        if (doNoUserReward != null)
        {
            doNoUserReward();
        }
    }

    public void DoNoRewardVideoAd()
    {
        if (doNoRewardVedioAd != null)
        {
            doNoRewardVedioAd();
        }
    }
}
