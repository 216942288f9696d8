/*
 * Drives levels through openLevel and the engine clock, then reads the outcome from the win and
 * death menus, PlayerModel and the lines printed to the console. Each goal type is covered:
 * Defence by a countdown, Attack by flag zones, and Battle by spawners and born positions. The
 * first-win and replay paths and the return to the map are covered as well.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// A level from its start to the win or death and back to the map.
public class LevelTests : GameTest
{
    [Fact]
    public void LevelStart_placesPlayerTracksAndRepeatsHint()
    {
        openLevel(0);
        Level level = Levels.instance.getByIndex(0);
        Assert.Equal(level.startPosition, player.transform.position);
        // Yaw is compared to one decimal place because the rotation comes back through Euler
        // angles.
        Assert.Equal(180, player.transform.rotation.eulerAngles.y, 1);
        Assert.IsType<DefenceType>(GameManager.gameTypeHandler);
        Assert.Equal(1, count("event: level start 0"));
        Assert.Equal(1, count("hint: " + level.hintMessage));
        EngineHost.run(60);
        // Sixty seconds on, the hint has been printed exactly once more.
        Assert.Equal(2, count("hint: " + level.hintMessage));
    }

    [Fact]
    public void LevelStart_zeroStartPoseKeepsScenePlacement()
    {
        Levels.instance.getByIndex(0).startPosition = Vector3.zero;
        openLevel(0);
        // A zero start position is not applied, so the player stays where the scene put it.
        Assert.Equal(new Vector3(0, 1, 0), player.transform.position);
    }

    [Fact]
    public void Defence_countsDownAndWinsOnceHoweverManyFramesFollow()
    {
        PlayerModel.instance.setLevelPassed(0);
        RateUsUtil.showDialog();  // a rated replay: every win would show an interstitial
        openLevel(0);
        TextMesh clock = find("TimeTracker").GetComponent<TextMesh>();
        Assert.Equal("2:00", clock.text);
        // After 112 of the 120 seconds shown, 8 remain, so the ten-second warning has fired once
        // and there is no win yet.
        EngineHost.run(112);
        Assert.Equal(1, count("hint: 10 seconds remaining"));
        Assert.False(menus.winMenu.activeSelf);
        EngineHost.run(10);
        Assert.True(menus.winMenu.activeSelf);
        // Five seconds past the win, the clock holds at 0:00 and the interstitial count stays at
        // 1, which shows the win fires only once.
        EngineHost.run(5);
        Assert.Equal("0:00", clock.text);
        Assert.Equal(1, count("interstitial open"));
    }

    [Fact]
    public void Attack_winsAfterEveryFlagZoneAndIgnoresEnemies()
    {
        openLevel(15);
        Assert.Null(find("TimeTracker"));  // gameDuration 0: no timer
        GameObject intruder = new GameObject("Intruder") { tag = "Enemy" };
        intruder.AddComponent<BoxCollider>();
        // Each round moves the Enemy-tagged intruder into the current flag zone before the player;
        // the menu must stay closed through three rounds and open only after the fourth.
        for (int flag = 0; flag < 4; flag++)
        {
            Assert.False(menus.winMenu.activeSelf);
            Vector3 zone = find("Flag").transform.position;
            intruder.transform.position = zone;
            EngineHost.run(0.1f);
            player.transform.position = zone;
            EngineHost.run(0.1f);
        }
        Assert.True(menus.winMenu.activeSelf);
        Assert.Equal(1, count("event: level win 15"));
    }

    [Fact]
    public void Battle_spawnsWithinBothLimitsAndWinsWhenAllAreDead()
    {
        openLevel(2);
        BornScript born = find("BornPosition").GetComponent<BornScript>();
        // Twenty seconds let the spawner reach its cap; hits of 1 damage are expected to kill,
        // since only one enemy is living afterwards.
        EngineHost.run(20);
        GameObject[] first = livingEnemies();
        Assert.Equal(2, first.Length);  // enemyLimit
        Assert.All(first, e => Assert.Same(born.gameObject, e.GetComponent<EnemyScript>().bornPosition));
        first.ToList().ForEach(e => hit(e, 1));
        EngineHost.run(10);
        GameObject[] last = livingEnemies();
        Assert.Single(last);  // producingLimit 3 in all
        Assert.False(menus.winMenu.activeSelf);
        hit(last[0], 1);
        EngineHost.run(10);
        Assert.True(menus.winMenu.activeSelf);
        Assert.Equal(1, count("event: level win 2"));
    }

    [Fact]
    public void Battle_winsOnlyWhenEveryBornPositionIsDefeated()
    {
        openLevel(2);
        // Registering a second born position raises the number of defeats the win needs from one
        // to two.
        GameManager.instance.registerAsBornPosition(1);
        GameManager.instance.bornPositionDefeatedEvent();
        Assert.False(menus.winMenu.activeSelf);
        GameManager.instance.bornPositionDefeatedEvent();
        Assert.True(menus.winMenu.activeSelf);
    }

    [Fact]
    public void Win_firstTimeAdvancesProgressAndReplaySkipsIt()
    {
        openLevel(1);
        GameManager.instance.doWinAction();
        Assert.Equal(1, PlayerModel.instance.getAchievedLevel());
        Assert.True(PlayerModel.instance.isLevelPassed(1));
        Assert.Equal(1, count("social: progress achievement_soldier 100"));
        Assert.Equal(1, count("social: score 1 to leaderboard_achieved_level"));
        Assert.True(menus.winMenu.activeSelf && menus.newLevelPopup.activeSelf);
        Assert.True(vp_TimeUtility.Paused);
        Assert.True(RateUsUtil.isRatingDone());
        // The first win pauses the game and marks rating done but shows no interstitial; the
        // replay below, with rating done, shows one, and its count of 1 is cumulative across both
        // wins.
        Assert.Equal(0, count("interstitial open"));

        openLevel(1);
        GameManager.instance.doWinAction();
        Assert.Equal(1, PlayerModel.instance.getAchievedLevel());
        Assert.True(menus.winMenu.activeSelf);
        Assert.False(menus.newLevelPopup.activeSelf);
        Assert.Equal(1, count("interstitial open"));
    }

    [Fact]
    public void Win_reportsRanksAtAchievedLevelsOneTwoFiveNineAndFourteen()
    {
        List<int> rankedAt = new List<int>();
        for (int id = 0; id < 15; id++)
        {
            // Splitting by a string yields one more piece than there are matches, so a larger
            // count after the win means a progress line was printed.
            int before = printed.Split("social: progress").Length;
            openLevel(id);
            GameManager.instance.doWinAction();
            if (printed.Split("social: progress").Length > before)
            {
                rankedAt.Add(PlayerModel.instance.getAchievedLevel());
            }
        }
        Assert.Equal(new[] { 1, 2, 5, 9, 14 }, rankedAt);
        // The rank name is the third space-separated token: "social: progress achievement_soldier
        // 100" gives "achievement_soldier", then "soldier".
        Assert.Equal(new[] { "soldier", "captain", "major", "general", "general_of_the_army" },
            printed.Split('\n').Where(l => l.StartsWith("social: progress")).Select(l => l.Split(' ')[2].Replace("achievement_", "")));
    }

    [Fact]
    public void Death_opensDeathMenuAndMapShowsDeathHint()
    {
        openLevel(0);
        player.SendMessage("Die");
        Assert.True(menus.deathMenu.activeSelf);
        Assert.Equal(1, count("event: level death 0"));
        Assert.Equal(1, count("interstitial open"));
        // Running out of ammo after death still sets the HUD text and logs its own event.
        GameManager.instance.ammoFinished();
        Assert.Equal("no ammo", player.GetComponent<vp_FPPlayerEventHandler>().hudText);
        Assert.Equal(1, count("event: game no ammo"));
        // The simulated click takes effect on the next engine frame.
        InputManager.simulatedClickButton = "MapButton";
        EngineHost.run(0.1f);
        Assert.Equal("Mission failed, try again", MenuUIController.instance.hintText.text);
    }

    [Fact]
    public void BackToMap_showsWinHintOnceNewLevelAndUnlockedMission()
    {
        openLevel(0);
        GameManager.instance.doWinAction();
        InputManager.simulatedClickButton = "MapButton";
        EngineHost.run(0.1f);
        Assert.Equal("Mission complete, choose the next one", MenuUIController.instance.hintText.text);
        Assert.Equal("Level: 1", MenuUIController.instance.levelText.text);
        // Passing level 0 swaps Munich for Tripoli among the shown places.
        Assert.Equal(new[] { "Himalayas", "Mosul", "Tripoli" }, shownPlaces());
        // Closing the interstitial lifts the pause that the win left in place.
        Assert.True(GoogleMobileAd.closeInterstitial());
        Assert.False(vp_TimeUtility.Paused);
        openMap();
        // Reopening the map shows the default hint, so the win hint appears only once.
        Assert.Equal("Choose your mission", MenuUIController.instance.hintText.text);
    }
}
