/*
 * Holds the app's language list and applies per-language font settings. SetLocal uses the Japanese
 * size and scale when the stored preference is Jp and the defaults otherwise. Convert maps each
 * language to a DeviceLocale value.
 */
using UnityEngine;
using UnityStarFish;

public static class OCLocalization
{
    /// <summary>
    /// The member names double as column suffixes in the text tables, because MessageStr appends
    /// Language.ToString() to column names.
    /// </summary>
    public enum Language
    {
        Eng,
        Jp,
        Th,
        Ta,
        Unknow,
        Count
    }

    public static void SetLocal(ref UISysFontLabel3 font, int defaultFontSize, int jpFontSize)
    {
        // When no scale is given, it is derived from the font size, so size 24 becomes scale (24,
        // 24, 1).
        SetLocal(ref font, defaultFontSize, new Vector3((float)defaultFontSize, (float)defaultFontSize, 1), jpFontSize, new Vector3((float)jpFontSize, (float)jpFontSize, 1));
    }

    public static void SetLocal(ref UISysFontLabel3 font, int defaultFontSize, Vector3 defaultLocalScale, int jpFontSize)
    {
        SetLocal(ref font, defaultFontSize, defaultLocalScale, jpFontSize, new Vector3((float)jpFontSize, (float)jpFontSize, 1));
    }

    public static void SetLocal(ref UISysFontLabel3 font, int defaultFontSize, int jpFontSize, Vector3 jpLocalScale)
    {
        SetLocal(ref font, defaultFontSize, new Vector3((float)defaultFontSize, (float)defaultFontSize, 1), jpFontSize, jpLocalScale);
    }

    public static void SetLocal(ref UISysFontLabel3 font, int defaultFontSize, Vector3 defaultLocalScale, int jpFontSize, Vector3 jpLocalScale)
    {
        if (AppEnvironment.Instance.PlayerPref.Language == Language.Jp) {
            font.FontSize = jpFontSize;
            font.transform.localScale = jpLocalScale;
        } else {
            font.FontSize = defaultFontSize;
            font.transform.localScale = defaultLocalScale;
        }
    }

    public static DeviceLocale.Language Convert(Language locale)
    {
        // Ta maps to TW; Unknow, Count and any other value fall back to EN.
        switch (locale) {
        case Language.Eng:
            return DeviceLocale.Language.EN;
        case Language.Jp:
            return DeviceLocale.Language.JA;
        case Language.Th:
            return DeviceLocale.Language.TH;
        case Language.Ta:
            return DeviceLocale.Language.TW;
        default:
            return DeviceLocale.Language.EN;
        }
    }
}
