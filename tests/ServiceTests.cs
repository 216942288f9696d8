/*
 * Exercises the game's services directly, with no scene opened: ad display and pause, image
 * sharing, the debug overlay, saved progress in PlayerPrefs, the level catalog, and TimerUtil.
 * Results are read from printed lines, GUI labels, PlayerPrefs and return values.
 */
using UnityEngine;
using Xunit;

// Ads, sharing, the debug overlay, progress and the level catalog; and the timer
// that the enemies, spawners and the level clock run on.
public class ServiceTests : GameTest
{
    [Fact]
    public void Ads_googleInterstitialPausesGameUntilClosedAndNextIsLoaded()
    {
        NativeController.showInterstitial();
        Assert.Equal(1, count("event: ad_failed_unity"));
        Assert.Equal(1, count("interstitial open"));
        // The open interstitial keeps the game paused until closeInterstitial returns true.
        Assert.True(vp_TimeUtility.Paused);
        Assert.True(GoogleMobileAd.IsInterstitialReady);
        Assert.True(GoogleMobileAd.closeInterstitial());
        Assert.False(vp_TimeUtility.Paused);
    }

    [Fact]
    public void Share_screenshotGoesToFacebook()
    {
        Texture2D screenshot = NativeFunctions.getScreenshot();
        NativeFunctions.shareImageToFacebook("My rank", "Join me", screenshot);
        // The printed line carries the screenshot's size, 1920x1080.
        Assert.Equal(1, count("share to facebook.katana: My rank / Join me (1920x1080 image)"));
    }

    [Fact]
    public void DebugOverlay_showsLogOnlyInGuiMode()
    {
        Debuger overlay = new GameObject("Debuger").AddComponent<Debuger>();
        Debuger.Log("spawned");
        EngineHost.frame();
        Assert.Empty(GUI.labels);
        overlay.guiMode = true;
        EngineHost.frame();
        // The label appears only in GUI mode and holds the logged text preceded by a newline.
        Assert.Equal("\nspawned", Assert.Single(GUI.labels));
    }

    [Fact]
    public void PlayerModel_firstRunSeedsAndKeepsProgressInPlayerPrefs()
    {
        Assert.Equal("Normal", PlayerModel.instance.getSensetivity());
        Assert.Equal(0, PlayerModel.instance.getAchievedLevel());
        // Reading the defaults on a first run also writes them to PlayerPrefs.
        Assert.Equal("Normal", PlayerPrefs.GetString("sensetivity_setting", null));
        PlayerModel.instance.setLevelPassed(4);
        PlayerModel.instance.setAchievedLevel(3);
        PlayerModel.instance.setSensetivity("High");
        Assert.True(PlayerModel.instance.isLevelPassed(4));
        Assert.False(PlayerModel.instance.isLevelPassed(5));
        // A negative index counts as passed.
        Assert.True(PlayerModel.instance.isLevelPassed(-1));
        Assert.Equal(3, PlayerPrefs.GetInt("player_level"));
        Assert.Equal("High", PlayerPrefs.GetString("sensetivity_setting", null));
    }

    [Fact]
    public void Levels_catalogLooksUpLevelsAndKeepsCurrentId()
    {
        Assert.Equal(18, Levels.instance.getLevels().Count);
        Assert.Equal("Final Occupation", Levels.instance.getByIndex(17).name);
        Assert.Null(Levels.instance.getByIndex(18));
        Assert.Equal(3, Levels.instance.getByName("South America Occupation").flagsCount);
        Assert.Equal("Mosul battle", Levels.instance.getByPlace("Mosul").name);
        // The saved current id reads 1 on a fresh run, and increaseLevel stores the next one under
        // "Level".
        Assert.Equal(1, Levels.instance.getCurrentLevelID());
        Levels.instance.increaseLevel();
        Assert.Equal(2, PlayerPrefs.GetInt("Level"));
    }

    [Fact]
    public void Timer_beginsOncePerResetAndRunsOnGameTime()
    {
        TimerUtil timer = new TimerUtil();
        Assert.True(timer.isTimeFinished());
        Assert.True(timer.startTimer(1));
        // startTimer returns true only for the first start after a reset.
        Assert.False(timer.startTimer(1));
        Assert.False(timer.isTimeFinished());
        EngineHost.run(1.1f);
        Assert.True(timer.isTimeFinished());
        timer.reset();
        Assert.True(timer.startTimer(1));
        vp_TimeUtility.Paused = true;
        EngineHost.run(2);
        // While paused, the engine's time does not count toward the timer.
        Assert.False(timer.isTimeFinished());
        // Seconds are truncated: 125.7 becomes 125 whole seconds, which is 2 minutes 5.
        Assert.Equal("2:05", TimerUtil.timeToString(125.7f));
    }
}
