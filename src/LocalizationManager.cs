/*
 * Looks up display strings by enStringEnum for the device language. One lazily built instance
 * holds a table per language, and the three Chinese variants share the same table object.
 * GetGameString falls back to English, then to Chinese, when the language or the key is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationManager
{
    private static LocalizationManager localizationManagerInsta;
    /// <summary>
    /// Maps each language to a table of key-to-text entries; a '&amp;' inside a text is a
    /// placeholder that callers replace with a number.
    /// </summary>
    public Dictionary<SystemLanguage, Dictionary<enStringEnum, string>> gameStrings = new Dictionary<SystemLanguage, Dictionary<enStringEnum, string>>();

    private LocalizationManager()
    {
        Dictionary<enStringEnum, string> gameStringCHS = new Dictionary<enStringEnum, string>();
        gameStringCHS.Add(enStringEnum.BlackAndWhite, "黑 白 无 双");
        gameStringCHS.Add(enStringEnum.LevelPrompt, "当前可选择第&关及以前的关卡");
        gameStringCHS.Add(enStringEnum.GuanKa, "第&关");
        gameStringCHS.Add(enStringEnum.MuBiaoTuXing, "目标图形");
        gameStringCHS.Add(enStringEnum.PassPassPass, "恭喜过关");
        gameStringCHS.Add(enStringEnum.SpendTime, "用时:");
        gameStringCHS.Add(enStringEnum.NextLevel, "下一关");
        gameStringCHS.Add(enStringEnum.Back, "返回");
        gameStringCHS.Add(enStringEnum.TryAgain, "重新挑战");
        gameStringCHS.Add(enStringEnum.ResetJinDu, "重置进度");
        gameStringCHS.Add(enStringEnum.ClickHere, "点击这里");
        // 最终效果：gameStrings[Application.systemLanguage][enStringEnum.BlackAndWhite]

        gameStrings.Add(SystemLanguage.Chinese, gameStringCHS);
        gameStrings.Add(SystemLanguage.ChineseSimplified, gameStringCHS);
        gameStrings.Add(SystemLanguage.ChineseTraditional, gameStringCHS);
    }

    public static string GetGameString(enStringEnum stringEnum)
    {
        if (localizationManagerInsta == null)
        {
            localizationManagerInsta = new LocalizationManager();
        }

        // 处理没有翻译或者没有此语言过滤器情况

        // 先获取系统语言是否有所需类型
        SystemLanguage systemLanguage = Application.systemLanguage;
        // For example, a Japanese device has no table here, so the lookup switches to English;
        // English has no table either, so the next check settles on Chinese.
        if (!localizationManagerInsta.gameStrings.ContainsKey(systemLanguage) || !localizationManagerInsta.gameStrings[systemLanguage].ContainsKey(stringEnum))
        {
            // 无相应的类型，则显示最底层的内容
            systemLanguage = SystemLanguage.English;
        }

        if (!localizationManagerInsta.gameStrings.ContainsKey(systemLanguage))
        {
            // 无相应的类型，则显示最底层的内容
            systemLanguage = SystemLanguage.Chinese;
        }

        // The Chinese table must hold every key, because a key missing there raises
        // KeyNotFoundException at this line.
        return localizationManagerInsta.gameStrings[systemLanguage][stringEnum];
    }
}
