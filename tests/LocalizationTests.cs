/*
 * Under Simplified Chinese, a translated key gives Chinese, an untranslated key falls back to
 * English, and an unknown key gives its name with a marker.
 */
using Xunit;

public class LocalizationTests : GameTest
{
    [Fact]
    public void ChineseTextFallsBackToEnglishAndNamesAMissingKey()
    {
        Localization.SetLanguage(UnityEngine.SystemLanguage.ChineseSimplified);
        Assert.Equal("CN", Localization.GetLanguage());
        Assert.Equal("关卡", Localization.GetText("Level"));
        Assert.Equal("SHARE", Localization.GetText("Share"));
        Assert.Equal("Nothing No Text defined", Localization.GetText("Nothing"));
    }
}
