/*
 * Keeps the game-wide settings in PlayerPrefs. The passed levels are stored as one comma-joined
 * string and the sound switch as 1 or 0. Both are read once, when the class is first used, and the
 * Save methods write them back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 广告类型
/// </summary>
public enum enAdType
{
    Banner,
    Interstitial,
    Rewarded,
    FullScreenAd
}

/// <summary>
/// 广告回调
/// </summary>
public delegate void AdCallBack();

/// <summary>
/// 多语言文字
/// </summary>
public enum enStringEnum
{
    BlackAndWhite,
    LevelPrompt,
    GuanKa,
    MuBiaoTuXing,
    PassPassPass,
    SpendTime,
    NextLevel,
    Back,
    TryAgain,
    ResetJinDu,
    ClickHere
}

public class CommonDefine
{
    /// <summary>
    /// 已过关的关卡
    /// </summary>
    public static List<int> passLevelList = new List<string>(PlayerPrefs.GetString("passLevelList", "").Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)).ConvertAll(int.Parse);

    /// <summary>
    /// 是否开启声音
    /// </summary>
    public static bool isOpenSound = PlayerPrefs.GetInt("isOpenSound", 1) == 1;

    static System.Random random = new System.Random();

    /// <summary>
    /// 保存过关记录
    /// </summary>
    public static void SavePassLevel()
    {
        PlayerPrefs.SetString("passLevelList", string.Join(",", passLevelList));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 保存声音开关
    /// </summary>
    public static void SaveSound(bool isOpenSound)
    {
        CommonDefine.isOpenSound = isOpenSound;
        PlayerPrefs.SetInt("isOpenSound", isOpenSound ? 1 : 0);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 随机整数，包含 min 和 max
    /// </summary>
    public static int RandomInt(int min, int max)
    {
        // Both bounds are included because Next excludes its upper bound: RandomInt(1, 3) returns
        // 1, 2 or 3.
        return random.Next(min, max + 1);
    }
}
