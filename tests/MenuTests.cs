/*
 * Drives the host's scene by named clicks and timed waits, then reads results in two places. SDK,
 * analytics and audio calls appear as text in the console output. Screen() is a text dump of
 * panels, labels, sprites and animators. Each test starts from GameTest's empty data folder, so
 * saved settings and purchases are at their defaults unless they are set before Launch.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using TallaFen.Tools.IAP;
using TallaFen.Tools.Shop;
using UnityEngine;
using Xunit;

/// <summary>
/// Through the host's scene: end panel, settings, no ads, rank and like, ads,
/// language, FPS overlay, capture and animations.
/// </summary>
public class MenuTests : GameTest
{
    private static readonly byte[] PNG_SIGNATURE = { 137, 80, 78, 71, 13, 10, 26, 10 };

    /// <summary>
    /// Plays rounds without tapping, each until one more OnFailed has appeared than was counted on
    /// entry. Counting from that entry value lets it follow earlier rounds. The 1.4 s wait lets the
    /// round's end pass before the next start click.
    /// </summary>
    private void PlayFailedRounds(int rounds)
    {
        int failed = Count(Output, "OnFailed");
        for (int round = 1; round <= rounds; round++)
        {
            Run("click StartUI.StartBtn_OnClick");
            Assert.True(RunUntil(() => Count(Output, "OnFailed") == failed + round));
            Run("wait 1.4");
        }
    }

    [Fact]
    public void EndPanelRatesSharesAScreenshotAndContinues()
    {
        // With HaveHelp set, the start skips the tutorial and goes straight into play.
        ConfigHelper.HaveHelp = true;
        Launch();
        Run("click StartUI.StartBtn_OnClick");
        // At high level 1 one point clears the level, so this single tap leads to the end panel
        // after the wait.
        TapInWindow();
        Run("wait 1", "click EndUI.RateBtn_OnClick");
        Assert.Contains("showRateApp(", Output);
        // Share writes the screenshot first; the share call only appears after the further 0.15 s,
        // somewhere between 0.1 and 0.25 s after the click.
        Run("click EndUI.ShareBtn_OnClick", "wait 0.1");
        string picture = Path.Combine(mDataPath, "temponutgame.png");
        // Only the first eight bytes are compared against the signature.
        Assert.Equal(PNG_SIGNATURE, File.ReadAllBytes(picture).Take(8));
        Assert.DoesNotContain("shareApp", Output);
        Run("wait 0.15");
        Assert.Contains("shareApp(I cleared Level 1 in ", Output);
        // The share call carries the path of that same file.
        Assert.Contains(", " + picture + ", ", Output);
        // Continue returns to the start panel showing level 2, which the clear unlocked.
        Run("click EndUI.ContinueBt_OnClick", "wait 1.1");
        Assert.Contains("panel StartUI", Screen());
        Assert.Contains("Level: \"LEVEL2\"", Screen());
    }

    [Fact]
    public void SettingsSoundOffStopsMusicAndOnRestartsIt()
    {
        Launch();
        Run("click StartUI.SettingsBtn_OnClick", "wait 0.6", "click SettingsUI.SoundBtn_OnClick");
        Assert.False(ConfigHelper.AudioIsON);
        Assert.Contains("SoundButton: sprite sound_off", Screen());
        Assert.False(AudioMgr.Inst.m_backgroundAudioSource.isPlaying);
        // Counts plays so far; the clicks that follow must add no audio play while sound is off.
        int played = Count(Output, "[audio] play");
        Run("click SettingsUI.RestoreBtn_OnClick", "click SettingsUI.EmailBtn_OnClick", "click SettingsUI.FBbt_OnClick", "click SettingsUI.TwitterBt_OnClick", "wait 1");
        Assert.Equal(played, Count(Output, "[audio] play"));
        Assert.Contains("restorePurchase()", Output);
        // The feedback address is passed as the first argument of emailTo.
        Assert.Contains("emailTo(feedback@studio.example", Output);
        Assert.Contains("dianZan()", Output);
        Assert.Contains("twitterFollow()", Output);
        // Turning sound back on must restart the background music, not only set the flag.
        Run("click SettingsUI.SoundBtn_OnClick", "wait 0.1");
        Assert.True(ConfigHelper.AudioIsON);
        Assert.Contains("SoundButton: sprite sound_on", Screen());
        Assert.True(AudioMgr.Inst.m_backgroundAudioSource.isPlaying);
        Run("click SettingsUI.BackBtn_OnClick", "wait 0.7");
        Assert.Contains("panel StartUI", Screen());
    }

    [Fact]
    public void RestoreIsHiddenOnAndroid()
    {
        // On Android the settings panel hides the restore button.
        Launch(RuntimePlatform.Android);
        Run("click StartUI.SettingsBtn_OnClick", "wait 0.6");
        Assert.Contains("restore button: off", Screen());
    }

    [Fact]
    public void NoAdsUnpaidChangesNothingAndPaidRemovesAdsForTheNextLaunch()
    {
        Launch();
        // Unpaid, the click still sends a purchase request and a charge-request event, but the
        // button sprite and the restore button stay as they were.
        Run("click StartUI.AdsBtn_OnClick");
        Assert.Contains("purchaseProduct(" + Shop.Inst.NoadsID + ")", Output);
        Assert.Contains("OnChargeRequest(", Output);
        Assert.Contains("NoAdsButton: sprite noads", Screen());
        Assert.Contains("restore button: on", Screen());
        // Once the product is marked paid, the next click succeeds. The button switches to the
        // rate sprite, restore is hidden, the banner is removed and a Charge_NoAds event is sent.
        IxlatorIAPSDK.PaidProducts.Add(Shop.Inst.NoadsID);
        Run("click StartUI.AdsBtn_OnClick");
        Assert.Contains("NoAdsButton: sprite rate", Screen());
        Assert.Contains("restore button: off", Screen());
        Assert.Contains("removeBanner()", Output);
        Assert.Contains("setTestFunc2(FLURRY|Charge_NoAds)", Output);
        // Clearing the scene but keeping the data folder gives a second launch. A normal launch
        // starts banner and interstitial between 1.9 and 2.1 s, so their absence after 2.1 s shows
        // the purchase was read back from saved data.
        EngineLoop.Clear();
        Launch();
        Run("wait 2.1");
        Assert.Contains("NoAdsButton: sprite rate", Screen());
        Assert.DoesNotContain("initBannerAndInterstitial", Output);
    }

    [Fact]
    public void RankAndLikeReachTheSdk()
    {
        // On iPhone the leaderboard call uses the iOS id; Like is also reported as a UI event.
        Launch(RuntimePlatform.IPhonePlayer);
        Run("click StartUI.RankBtn_OnClick", "click StartUI.PraiseBtn_OnClick");
        Assert.Contains("showLeaderboard(YOUR_LEADERBOARD_ID)", Output);
        Assert.Contains("dianZan()", Output);
        Assert.Contains("setTestFunc2(FLURRY|ButtonClicked|Name|UI_Home_Like)", Output);
    }

    [Fact]
    public void AdAfterTheFifthRoundMutesGameAudioOnAndroid()
    {
        ConfigHelper.HaveHelp = true;
        Launch(RuntimePlatform.Android);
        // Four failed rounds on Android bring no ad; the fifth does.
        PlayFailedRounds(4);
        Assert.DoesNotContain("showBigAd", Output);
        PlayFailedRounds(1);
        string output = Output;
        // Searching from the ad's position ties pause and resume to that ad: the listener is
        // paused first, resumed after, and left unpaused.
        int ad = output.IndexOf("showBigAd()");
        Assert.True(ad > 0);
        Assert.True(output.IndexOf("[audio] listener paused", ad) < output.IndexOf("[audio] listener resumed", ad));
        Assert.False(AudioListener.pause);
    }

    [Fact]
    public void NoAdWhileAdsAreRemoved()
    {
        ConfigHelper.HaveHelp = true;
        // Paid before launch, so the no-ads click succeeds at once, and five rounds show neither
        // an interstitial nor a banner.
        IxlatorIAPSDK.PaidProducts.Add(Shop.Inst.NoadsID);
        Launch();
        Run("click StartUI.AdsBtn_OnClick");
        PlayFailedRounds(5);
        Assert.DoesNotContain("showBigAd", Output);
        Assert.DoesNotContain("showBanner", Output);
    }

    [Fact]
    public void ChineseMachineGetsChineseTextsFontsAndSprites()
    {
        // The UI culture is swapped only around Launch and put back in finally, so later tests
        // keep their culture. The Chinese labels checked after it was restored show the language
        // is chosen during launch.
        CultureInfo culture = CultureInfo.CurrentUICulture;
        CultureInfo.CurrentUICulture = new CultureInfo("zh-CN");
        try
        {
            Launch();
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
        // Each label dump gives text, font size and font: Chinese strings keep the sizes but use
        // the CN font.
        Assert.Contains("Level: \"关卡1\" (48, CN font)", Screen());
        Assert.Contains("Round: \"已玩轮数：0\" (20, CN font)", Screen());
        Assert.Contains("Banner: sprite logo_cn", Screen());
    }

    [Fact]
    public void FpsOverlayCaptureAndPushAnimation()
    {
        Launch();
        // The update FPS label is empty right after launch and is filled by 0.5 s.
        Assert.Contains("UpdateFPS: \"\"", Screen());
        Run("wait 0.5");
        Assert.Contains("UpdateFPS: \"updateFPS:", Screen());
        Assert.Contains("RenderFPS: \"renderFPS:", Screen());
        // The CurTime text stays the same from 0.5 s to 0.9 s after launch and differs at 1.0 s.
        string curTime = EngineLoop.Find("CurTime").GetComponent<UnityEngine.UI.Text>().text;
        Run("wait 0.4");
        Assert.Equal(curTime, EngineLoop.Find("CurTime").GetComponent<UnityEngine.UI.Text>().text);
        Run("wait 0.1");
        Assert.NotEqual(curTime, EngineLoop.Find("CurTime").GetComponent<UnityEngine.UI.Text>().text);
        Run("click ShopScreenShotUtil.Shot");
        // The capture is written into the data folder under the helper's file name.
        byte[] png = File.ReadAllBytes(Path.Combine(mDataPath, ShopScreenShotUtil.CAPTURE_FILE_NAME));
        Assert.Equal(PNG_SIGNATURE, png.Take(8));
        // Bytes 16 to 19, read big-endian, are the image width in the PNG header, expected to be
        // 240 pixels.
        Assert.Equal(240, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
        // A first SetPushTrue puts Pusher into its push animation; a second one leaves no Pusher
        // animator entry in the dump.
        Run("click Pusher.SetPushTrue");
        Assert.Contains("animator Pusher: push", Screen());
        Run("click Pusher.SetPushTrue");
        Assert.DoesNotContain("animator Pusher", Screen());
    }
}
