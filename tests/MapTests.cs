/*
 * Opens the menu scene and checks what the map shows. It covers the hint and level texts, which
 * mission places appear for the saved progress, icon colours by goal type, camera drag with
 * inertia and bounds, the mission popup, and starting a mission. Touches and taps go through the
 * Scenes helpers, and results are read from MenuUIController, scene objects and printed lines.
 */
using System;
using UnityEngine;
using Xunit;

// The world map scene.
public class MapTests : GameTest
{
    [Fact]
    public void MapOpens_showsHintLevelAndFirstMissionsByGoalType()
    {
        openMap();
        MenuUIController map = MenuUIController.instance;
        Assert.Equal("Choose your mission", map.hintText.text);
        Assert.Equal("Level: 0", map.levelText.text);
        Assert.False(map.loadingScreen.activeSelf);
        // With nothing passed, only three places are shown, in catalog order.
        Assert.Equal(new[] { "Munich", "Himalayas", "Mosul" }, shownPlaces());
        MissionObjectScript mission = find("Munich").GetComponent<MissionObjectScript>();
        TextMesh title = find("Munich").GetComponentInChildren<TextMesh>();
        Assert.Equal("Munich", title.text);
        Assert.Equal(mission.defenceColor, title.color);
        assertIconColour(mission.defenceIconMaterial, "mission_Germany defence");
        assertIconColour(mission.attackIconMaterial, "mission_Asia Front");
        assertIconColour(mission.battleIconMaterial, "mission_Mosul battle");
    }

    // The icons pulse their own copies of the goal type's material, so only its colour is kept, near enough.
    private static void assertIconColour(Material goalType, string icon)
    {
        Color colour = find(icon).GetComponent<MeshRenderer>().material.color;
        // Only red, green and blue are compared, each within 0.1; alpha is ignored.
        Assert.Equal(new[] { goalType.color.r, goalType.color.g, goalType.color.b }, new[] { colour.r, colour.g, colour.b }, (a, b) => Math.Abs(a - b) < 0.1f);
    }

    [Fact]
    public void MapIcons_allShownOnceLastFourLevelsPassed()
    {
        for (int id = 14; id < 18; id++)
        {
            PlayerModel.instance.setLevelPassed(id);
        }
        openMap();
        // Passing levels 14 to 17 alone is enough for all 18 places to appear.
        Assert.Equal(18, shownPlaces().Length);
    }

    [Fact]
    public void MapScrolling_dragMovesCameraWithInertiaWithinBounds()
    {
        openMap();
        Transform camera = Camera.main.transform;
        Scenes.touch(new Vector2(1000, 600), TouchPhase.Began);
        Scenes.touch(new Vector2(900, 600), TouchPhase.Moved);
        Scenes.touch(new Vector2(900, 600), TouchPhase.Ended);
        // Clearing the touches leaves later frames with no input, so any further motion comes from
        // inertia alone.
        Input.touches = new Touch[0];
        float released = camera.position.x;
        // Dragging the finger 100 pixels left moves the camera to a positive x.
        Assert.True(released > 0);
        EngineHost.run(0.5f);
        Assert.True(camera.position.x > released);
        Scenes.touch(new Vector2(1900, 600), TouchPhase.Began);
        Scenes.touch(new Vector2(1000, 600), TouchPhase.Moved);
        Scenes.touch(new Vector2(100, 600), TouchPhase.Ended);
        Input.touches = new Touch[0];
        EngineHost.run(3);
        // An 1800-pixel swipe plus three seconds of inertia must end exactly on the clamped edge,
        // to three decimal places.
        Assert.Equal(0.93f * 1.85f * 1920 / 1080, camera.position.x, 3);
    }

    [Fact]
    public void MissionPopup_tapShowsLevelNearIconAndBackgroundHidesIt()
    {
        openMap();
        Scenes.tap(find("mission_Germany defence"));
        GameObject popup = GameObject.FindGameObjectWithTag("MissionPopup");
        MissionPopupScript script = popup.GetComponent<MissionPopupScript>();
        Assert.Equal("Germany defence", script.popupTitle.text);
        Assert.Equal("Munich, Germany", script.placeName.text);
        Assert.Equal("Defend our position", script.popupStory.text);
        Assert.Same(find("Munich").GetComponent<MissionObjectScript>().defenceIconMaterial, script.missionIcon.materials[0]);
        // The popup height depends on which icon was tapped; compare the Paris case below.
        Assert.Equal(1.2f - 2, popup.transform.position.y, 3);
        Assert.Equal("button click", find("SoundEffects").GetComponent<AudioSource>().clip.name);
        // Two seconds let the camera pan toward the tapped icon before the bound is checked.
        EngineHost.run(2);
        // The pan is clamped to the map and stops within 0.05 of its target.
        Assert.InRange(Camera.main.transform.position.x, -0.93f * 1.85f * 1920 / 1080, -3);
        Scenes.tap(find("PopupBackground"));
        Assert.False(popup.activeSelf);

        PlayerModel.instance.setLevelPassed(3);
        openMap();
        // Passing level 3 makes the Paris mission shown, so it can be tapped.
        Scenes.tap(find("mission_Paris is near"));
        popup = GameObject.FindGameObjectWithTag("MissionPopup");
        Assert.Equal(0 + 1, popup.transform.position.y, 3);
        // The static closeAllPopups hides the popup just as the background tap does.
        MenuUIController.closeAllPopups();
        Assert.False(popup.activeSelf);
    }

    [Fact]
    public void StartMission_clickRaisesLoadingScreenAndLoadsLevel()
    {
        openMap();
        GameObject loading = MenuUIController.instance.loadingScreen;
        Scenes.tap(find("mission_Mosul battle"));
        // The Began phase alone sets the current level and removes the popup; the loading screen
        // shows only once the touch ends.
        Scenes.touch(Camera.main.WorldToScreenPoint(find("StartButton").transform.position), TouchPhase.Began);
        Assert.Equal("button click", find("SoundEffects").GetComponent<AudioSource>().clip.name);
        Assert.Equal("Mosul", GameManager.instance.getCurrentLevel().place);
        Assert.Empty(GameObject.FindGameObjectsWithTag("MissionPopup"));
        Scenes.touch(Vector2.zero, TouchPhase.Ended);
        Input.touches = new Touch[0];
        Assert.True(loading.activeSelf);
        EngineHost.run(0.2f);
        Assert.NotNull(player);
        Assert.Equal(1, count("event: level start 2"));
        // No level has been passed, so starting a mission shows no interstitial.
        Assert.Equal(0, count("interstitial open"));
    }

    [Fact]
    public void StartMission_showsInterstitialOnceAnEarlyLevelIsPassed()
    {
        PlayerModel.instance.setLevelPassed(1);
        openMap();
        // With an early level passed, opening the map already logs one ad event, and pressing
        // Start logs one more.
        Assert.Equal(1, count("event: ad_failed_unity"));
        Scenes.tap(find("mission_Germany defence"));
        Scenes.tap(find("StartButton"));
        Assert.Equal(2, count("event: ad_failed_unity"));
    }
}
