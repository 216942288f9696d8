/*
 * Checks player-side behaviour inside a loaded level or on the map. It covers the music manager
 * switching clips, footstep sounds driven by the camera bob callback, the zoom button tied to the
 * weapon name, crouching, and the pulse animations. Most tests call components directly, then run
 * the engine for a set time to see the frame-by-frame effect.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Music, the player's footsteps, zoom and crouch, and the animations.
public class PlayerTests : GameTest
{
    [Fact]
    public void Music_swapsCalmAndBattleClipsResumingEach()
    {
        openLevel(0);
        GameMusicManager music = GameMusicManager.instance;
        AudioSource source = find("GameMusicManager").GetComponent<AudioSource>();
        Assert.Same(music.defaultMusic, source.clip);
        Assert.True(source.isPlaying);
        // Setting the playhead before each switch shows that each clip resumes where it stopped
        // rather than from zero.
        source.time = 12;  // the calm track has played 12 s
        music.changeToBattleMode();
        Assert.Same(music.battleMusic, source.clip);
        Assert.Equal(0.9f, source.volume);
        source.time = 5;
        music.changeToDefaultMode();
        Assert.Equal(12, source.time);
        Assert.Equal(0.3f, source.volume);
        music.changeToBattleMode();
        Assert.Equal(5, source.time);
        EngineHost.run(21);  // no battle for a whole period: calm again
        Assert.Same(music.defaultMusic, source.clip);
    }

    [Fact]
    public void Footsteps_playOnBobStepsOnlyWhileGrounded()
    {
        openLevel(0);
        GameObject camera = find("FPSCamera");
        AudioSource steps = camera.GetComponent<AudioSource>();
        vp_FPCamera bob = camera.GetComponent<vp_FPCamera>();
        bob.BobStepCallback();
        // The player is not grounded yet, so the step plays nothing.
        Assert.False(steps.isPlaying);
        player.GetComponent<vp_FPController>().Grounded = true;
        bob.BobStepCallback();
        AudioClip first = steps.clip;
        Assert.True(steps.isPlaying);
        // Pitch varies per step within 0.9 to 1.1.
        Assert.InRange(steps.pitch, 0.9f, 1.1f);
        bob.BobStepCallback();
        // The next step picks a different clip from the previous one.
        Assert.NotSame(first, steps.clip);
        PlayerFootstepScript footsteps = camera.GetComponent<PlayerFootstepScript>();
        footsteps.footstepSounds = new List<AudioClip> { steps.clip, steps.clip };
        // The call runs on a task with a two-second wait, so a call that never returns fails the
        // test instead of hanging it.
        Assert.True(Task.Run(() => bob.BobStepCallback()).Wait(2000));  // one clip listed twice ends

        footsteps.footstepSounds.Clear();
        steps.clip = null;
        // With no clips and no current clip, the callback leaves the clip null and does not throw.
        bob.BobStepCallback();
        Assert.Null(steps.clip);
    }

    [Fact]
    public void ZoomButton_shownOnlyForScopedWeapons()
    {
        openLevel(0);
        vp_FPPlayerEventHandler handler = player.GetComponent<vp_FPPlayerEventHandler>();
        handler.weaponName = "H-SVD";
        GameObject button = new GameObject("ZoomButton");
        MeshRenderer icon = button.AddComponent<MeshRenderer>();
        BoxCollider area = button.AddComponent<BoxCollider>();
        // The control is wired to a manager whose Player is this handler, the one whose weaponName
        // the test changes.
        button.AddComponent<vp_UIControl>().Manager = new GameObject("UI").AddComponent<vp_UIManager>();
        button.GetComponent<vp_UIControl>().Manager.Player = handler;
        button.AddComponent<ZoomButtonScript>();
        EngineHost.run(0.1f);
        Assert.True(icon.enabled && area.enabled);
        handler.weaponName = "G-Glock";
        // After switching to G-Glock, one second is enough for both the renderer and the collider
        // to be disabled.
        EngineHost.run(1);
        Assert.False(icon.enabled || area.enabled);
    }

    [Fact]
    public void Crouch_shrinksAndSlowsPlayerUntilStandUp()
    {
        openLevel(0);
        PlayerScript script = player.GetComponent<PlayerScript>();
        vp_FPController controller = player.GetComponent<vp_FPController>();
        script.sitDownAction();
        Assert.Equal(0.7f, player.transform.localScale.y, 3);
        // Crouching halves motor acceleration from 0.18 to 0.09 and scales height to 0.7; standing
        // restores both.
        Assert.Equal(0.09f, controller.MotorAcceleration, 3);
        // The crouch flag is static, so it is read on the class.
        Assert.True(PlayerScript.getIsSitDowned());
        script.standUpAction();
        Assert.Equal(1, player.transform.localScale.y, 3);
        Assert.Equal(0.18f, controller.MotorAcceleration, 3);
        Assert.False(PlayerScript.getIsSitDowned());
    }

    [Fact]
    public void Animations_pulseScaleAndIconColour()
    {
        for (int id = 14; id < 18; id++)
        {
            PlayerModel.instance.setLevelPassed(id);
        }
        openMap();
        Transform icon = find("mission_Asia Front").transform;
        Material material = icon.GetComponent<MeshRenderer>().material;
        float startColour = material.color.g;
        GameObject pulse = new GameObject("Pulse");
        pulse.AddComponent<SizeChangeAnimationScript>();
        // These are running maxima and minima over 300 frames. shrunkAfterBiggest is the largest
        // drop below the highest scale so far, and brightestAfterDark is the largest rise above
        // the darkest green so far, so each one proves a reversal; for example, a peak of 1.5
        // followed by 1.15 gives 0.35.
        float biggest = 0, shrunkAfterBiggest = 0, iconSmallest = 1, iconBiggest = 0, darkest = 1, brightest = 0, brightestAfterDark = 0;
        for (int frame = 0; frame < 300; frame++)
        {
            EngineHost.frame();
            biggest = Math.Max(biggest, pulse.transform.localScale.x);
            shrunkAfterBiggest = Math.Max(shrunkAfterBiggest, biggest - pulse.transform.localScale.x);
            iconSmallest = Math.Min(iconSmallest, icon.localScale.x);
            iconBiggest = Math.Max(iconBiggest, icon.localScale.x);
            darkest = Math.Min(darkest, material.color.g);
            brightest = Math.Max(brightest, material.color.g);
            brightestAfterDark = Math.Max(brightestAfterDark, material.color.g - darkest);
        }
        Assert.True(biggest > 1.49f && shrunkAfterBiggest > 0.3f);
        // The map icon's scale must move at least half a percent to either side of 1.
        Assert.True(iconSmallest < 0.995f && iconBiggest > 1.005f);
        Assert.True(darkest < startColour - 0.1f && brightestAfterDark > 0.2f);
        // Each icon pulses its own material, so its colour stays near its start.
        Assert.True(darkest > 0.3f && brightest < 0.7f);
    }
}
