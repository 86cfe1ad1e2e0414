/*
 * Plays levels through the host's scene and checks the round rules. The shown score starts at the
 * level number and drops by one for each tap inside a wheel window. A late tap or no tap fails the
 * round. Clearing raises the saved high level and counts a round. Tests that depend on wheel
 * timing seed Random so the layout repeats.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Through the host's scene: launch, level select, clearing and failing a level, the
/// tutorial and pause.
/// </summary>
public class PlayTests : GameTest
{
    /// <summary>
    /// Skips the tutorial and sets the unlocked level, which Launch shows as the current level,
    /// then starts a round.
    /// </summary>
    private void StartRound(int highLevel)
    {
        ConfigHelper.HaveHelp = true;
        ConfigHelper.HighLevel = highLevel;
        Launch();
        Run("click StartUI.StartBtn_OnClick");
    }

    private static string Shows()
    {
        // Keeps only the dump lines starting with show, the wheel state of each show, so positions
        // can be compared across a pause.
        return string.Join("\n", Screen().Split('\n').Where(line => line.StartsWith("show")));
    }

    [Fact]
    public void LaunchShowsSavedLevelAndRoundsThenBanner()
    {
        // Both values are saved before Launch, so the start panel must read them at launch.
        ConfigHelper.HighLevel = 4;
        ConfigHelper.RoundCount = 7;
        Launch();
        Assert.Contains("Level: \"LEVEL4\" (48, EN font)", Screen());
        Assert.Contains("Round: \"ROUNDS PLAYED：7\"", Screen());
        Assert.Contains("[analytics] OnStart(", Output);
        // No banner or interstitial at 1.9 s, but they have started by 2.1 s.
        Run("wait 1.9");
        Assert.DoesNotContain("initBannerAndInterstitial", Output);
        Run("wait 0.2");
        Assert.Contains("initBannerAndInterstitial(0)", Output);
    }

    [Fact]
    public void LevelSelectStaysBetweenOneAndHighLevelAndRepeatsWhenHeld()
    {
        ConfigHelper.HighLevel = 3;
        Launch();
        // With high level 3 the current level is already 3, so adding stays at 3, the upper bound.
        Run("click StartUI.AddLevel");
        Assert.Equal(3, Manager.m_currentLevel);
        // Holding reduce for 0.45 s steps down more than once, from 3 to 1, and stops at 1.
        Run("click StartUI.ReduceBt_Down", "wait 0.45", "click StartUI.ReduceBt_Up");
        Assert.Equal(1, Manager.m_currentLevel);
        // ReduceLevel at 1 stays at 1. A 0.25 s hold of add gives exactly one step to 2, and the
        // 0.5 s after release adds none, so repeating stops on release.
        Run("click StartUI.ReduceLevel", "click StartUI.AddBt_Down", "wait 0.25", "click StartUI.AddBt_Up", "wait 0.5");
        Assert.Equal(2, Manager.m_currentLevel);
        Assert.Contains("Level: \"LEVEL2\"", Screen());
    }

    [Fact]
    public void ClearingALevelCountsDownSavesAndPlaysPass()
    {
        // At high level 2 the score starts at 2, the number of taps still needed, and a mission
        // begin is sent for that level.
        StartRound(2);
        Assert.Contains("Score: \"2\"", Screen());
        Assert.Contains("TDGAMission.OnBegin(Level_002)", Output);
        TapInWindow();
        Assert.Contains("Score: \"1\"", Screen());
        Assert.Contains("animator Score: add", Screen());
        // Clicking AddEnd removes the add animation from the dump.
        Run("click Score.AddEnd");
        Assert.DoesNotContain("animator Score", Screen());
        Assert.Contains("[audio] play correct", Output);
        TapInWindow();
        Run("wait 1");
        Assert.Contains("panel EndUI", Screen());
        Assert.Contains("Level: \"LEVEL2\"", Screen());
        Assert.Contains("Pass: \"CLEARED!\"", Screen());
        // Clearing level 2 saves high level 3 and counts one round played.
        Assert.Equal(3, ConfigHelper.HighLevel);
        Assert.Equal(1, ConfigHelper.RoundCount);
        Assert.Contains("[audio] play pass", Output);
        Assert.Contains("TDGAMission.OnCompleted(Level_002)", Output);
    }

    [Fact]
    public void FifthPointChangesTexturesAndLight()
    {
        // At level 5 the scene texture stays texture0 for four points; the fifth switches it to
        // texture1 and replaces Light0 with Light1.
        StartRound(5);
        for (int point = 1; point <= 4; point++)
        {
            TapInWindow();
            Assert.Contains("scene: texture0", Screen());
        }
        TapInWindow();
        Assert.Contains("scene: texture1", Screen());
        Assert.NotNull(EngineLoop.Find("Light1"));
        Assert.Null(EngineLoop.Find("Light0"));
    }

    [Fact]
    public void NoTapLetsTheWheelRollPastAndEndsTheRound()
    {
        ConfigHelper.HaveHelp = true;
        Launch(RuntimePlatform.Android);
        // No failure comes within 5 s of the start without a tap; it arrives only later, with the
        // Android leaderboard id in the submit.
        Run("click StartUI.StartBtn_OnClick", "wait 5");
        Assert.DoesNotContain("OnFailed", Output);
        Assert.True(RunUntil(() => Output.Contains("TDGAMission.OnFailed(Level_001")));
        Assert.Contains("submitScoreToCatagory(1, YOUR_ANDROID_LEADERBOARD_ID)", Output);
        Run("wait 1.1");
        Assert.Contains("panel StartUI", Screen());
        Assert.Contains("ROUNDS PLAYED：1", Screen());
    }

    [Fact]
    public void LateTapSendsTheStickIntoAWheel()
    {
        // Seeding Random makes the wheel timing repeat, so the window can be waited out before
        // tapping.
        Random.InitState(1);
        StartRound(1);
        Assert.True(RunUntil(() => WindowOpen));
        // The tap comes after the window has closed: error sound, score 0, then failure and back
        // to start.
        Assert.True(RunUntil(() => !WindowOpen, 1));
        Run("tap", "wait 0.5");
        Assert.Contains("[audio] play error", Output);
        Assert.Equal(0, Manager.Score);
        Run("wait 1.3");
        Assert.Contains("TDGAMission.OnFailed(Level_001", Output);
        Assert.Contains("panel StartUI", Screen());
    }

    [Fact]
    public void SecondShowGetsAPairWhileTheFirstRollsFromLevelSix()
    {
        Random.InitState(1);
        StartRound(6);
        // From level 6 the dump lists wheel positions for show1 and show2 at the same time within
        // 6 s; no tap is made, so the score stays 0.
        Assert.True(RunUntil(() => Screen().Contains("show1: wheels -") && Screen().Contains("show2: wheels -"), 6));
        Assert.Equal(0, Manager.Score);
    }

    [Fact]
    public void GameOverTakesEffectOnce()
    {
        StartRound(1);
        Run("wait 2");
        // A second GameOver must add neither a failure event nor a round.
        Manager.GameOver();
        Manager.GameOver();
        Run("wait 2");
        Assert.Equal(1, Count(Output, "OnFailed"));
        Assert.Equal(1, ConfigHelper.RoundCount);
    }

    [Fact]
    public void TutorialStopsWithHintTapCarriesAwayAndOkSavesHelp()
    {
        // Without HaveHelp the first start runs the tutorial: play halts with show1's window open
        // and the click hint on.
        Launch();
        Run("click StartUI.StartBtn_OnClick");
        Assert.True(RunUntil(() => Screen().Contains("click hint: on")));
        Assert.Contains("panel HelpUI", Screen());
        Assert.Contains("show1: wheels -1.0 1.0, window open", Screen());
        // The tap takes the wheels off show1 and closes the window. 1.5 s later new wheels roll
        // and the hint is off.
        Run("tap", "wait 0.5");
        Assert.Contains("show1: wheels, window closed", Screen());
        Run("wait 1.5");
        Assert.Contains("show1: wheels -", Screen());
        Assert.Contains("click hint: off", Screen());
        // OK saves HaveHelp, so later starts skip the tutorial.
        Run("click HelpUI.OkBt_OnClick", "wait 1.3");
        Assert.True(ConfigHelper.HaveHelp);
        Assert.Contains("panel StartUI", Screen());
    }

    [Fact]
    public void BackgroundPausesTimeAndMusicUntilContinue()
    {
        StartRound(1);
        // Losing focus opens the pause panel, sets time scale 0 and stops the music. The wheel
        // dump taken here shows nothing moves meanwhile.
        Run("wait 1.5", "focus off", "wait 1");
        Assert.Contains("pause panel: on", Screen());
        Assert.Contains("timeScale: 0", Screen());
        Assert.False(AudioMgr.Inst.m_backgroundAudioSource.isPlaying);
        string wheels = Shows();
        // Regaining focus alone does not resume: the wheels are unchanged a second later, and only
        // Continue restarts time, music and movement.
        Run("focus on", "wait 1");
        Assert.Equal(wheels, Shows());
        Run("click PuseUI.OnContinueBtClick", "wait 0.5");
        Assert.Contains("pause panel: off", Screen());
        Assert.Contains("timeScale: 1", Screen());
        Assert.True(AudioMgr.Inst.m_backgroundAudioSource.isPlaying);
        Assert.NotEqual(wheels, Shows());
    }
}
