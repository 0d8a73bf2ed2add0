/*
 * Tests GamePlayManager and LevelManager through the same scripted commands, covering level start
 * and setup, the counters that complete or fail a level, pause, panels, scene changes, ads,
 * analytics, rating, driving controls, play-time logging and level unlocking. Tests set
 * GameConstants and PlayerPrefs directly to reach edge states, then press buttons with click
 * commands and let time pass with wait. Many assertions read the text Run returns, which holds
 * printed lines such as analytics and ad messages, so the expected strings also record the log
 * format. Scene changes are read from PlayerLoop.sceneName, and PlayerLoop.sceneBuilder can be
 * replaced to adjust a freshly built scene.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class GamePlayTests : Play
{
    [Fact]
    public void Level_start_resets_the_level_and_starts_the_services()
    {
        // Stale completion and count values are set before the level starts, so the assertions
        // below show that starting a level resets them; a tutorial preference of 1 is expected to
        // keep the tutorial hidden.
        GameConstants.isLevelComplete = true;
        GameConstants.parkingCount = 9;
        PlayerPrefs.SetInt("tutorial", 1);
        Level(9);
        Assert.Equal(0.3f, Get("Music").GetComponent<AudioSource>().volume);
        Assert.False(GameConstants.isLevelComplete);
        Assert.Equal(0, GameConstants.parkingCount);
        Assert.False(Shown("GamePlayManager.nextBtn"));
        Assert.False(Shown("GamePlayManager.tutorial"));
        Assert.True(Advertisement.isInitialized);
        // Run with no commands returns the output printed since the last call, so the rewarded
        // video request is shown to be absent at start and present by 1.04 seconds.
        Assert.Contains("analytics: level start 9", Run());
        Assert.DoesNotContain("rewarded video requested", Run());
        Assert.Contains("ad: admob rewarded video requested for " + GameConstants.AdmobRewardedVideoID, Run("wait 1.04"));
    }

    [Fact]
    public void Level_set_up_makes_the_levels_vehicle_the_player_and_the_cameras_car()
    {
        Level(1);
        var driller = Get("CraneAnimations.craneDriller");
        Assert.True(Shown("LevelManager.levels[0]") && driller.activeSelf && Shown("GamePlayManager.countBar"));
        Assert.Same(driller, Gpm.player);
        Assert.Same(driller, Object.FindObjectOfType<RCC_Camera>().playerCar);
        // Level 1 is expected to use the crane driller as its vehicle, with character number 9.
        Assert.Equal(9, GameConstants.activeCharacter);
        Assert.Equal("Use JackHammer Machine to Partially Destroy Old Road", Text("DialogScript.objText"));
        GameConstants.activeLevel = 9;
        // Reloading as level 9 is expected to hide all three arm sliders.
        Run("click LevelManager.loadLevel");
        Assert.False(Shown("GamePlayManager.bodySlider") || Shown("GamePlayManager.handSlider") || Shown("GamePlayManager.scoopSlider"));
        GameConstants.activeLevel = 12;
        // Level 12 reads index 11 of both startingPoints and levels, so the arrays are indexed by
        // activeLevel minus one, and the player is moved to that starting point.
        Run("place LevelManager.startingPoints[11] 3 0 4", "click LevelManager.loadLevel");
        Assert.Equal(new Vector3(3, 0, 4), driller.transform.position);
        Assert.True(Shown("LevelManager.levels[11]"));
        // The replaced scene builder sets test mode, level 12 and character 5 on the rebuilt
        // scene's LevelManager, and restarting is expected to carry those values into
        // GameConstants.
        PlayerLoop.sceneBuilder = name =>
        {
            Scenes.Build(name);
            var lm = Object.FindObjectOfType<LevelManager>();
            if (lm != null) (lm.testMode, lm.level, lm.character) = (true, 12, 5);
        };
        Run("click GamePlayManager.restartGame", "wait 0.02");
        Assert.Equal((12, 5), (GameConstants.activeLevel, GameConstants.activeCharacter));
    }

    [Fact]
    public void Counter_shows_the_count_and_completes_level_one_at_fifteen()
    {
        Level(1);
        // Level 1 needs a count of 15, so 14 only updates the "14 / 15" text, while 15 completes
        // the level and shows its panel.
        GameConstants.parkingCount = 14;
        Run("wait 0.02");
        Assert.Equal("14 / 15", Text("GamePlayManager.countText"));
        Assert.False(GameConstants.isLevelComplete);
        GameConstants.parkingCount = 15;
        Run("wait 0.02");
        Assert.True(GameConstants.isLevelComplete && Shown("GamePlayManager.levelCompletePanel"));
    }

    [Fact]
    public void Pause_stops_time_and_resume_clears_pauseCheck_later()
    {
        Level(1);
        var body = Gpm.player.GetComponent<Rigidbody>();
        Run("click GamePlayManager.pauseGame");
        // Pausing freezes time, makes the player's body kinematic and mutes the listener.
        Assert.True(Time.timeScale == 0 && body.isKinematic && !Gpm.listener.enabled && Shown("GamePlayManager.pausePanel"));
        Assert.True(GameConstants.pauseCheck);
        // Resuming restores time, physics and sound by 0.38 seconds, but pauseCheck is expected to
        // stay set until somewhere between 0.38 and 0.42 seconds.
        Run("click GamePlayManager.resumeGame", "wait 0.38");
        Assert.True(Time.timeScale == 1 && !body.isKinematic && Gpm.listener.enabled && !Shown("GamePlayManager.pausePanel"));
        Assert.True(GameConstants.pauseCheck);
        Run("wait 0.04");
        Assert.False(GameConstants.pauseCheck);
    }

    [Fact]
    public void Failing_shows_the_fail_panel_once()
    {
        Level(1);
        var printed = Run("click GamePlayManager.GameOver");
        Assert.True(Shown("GamePlayManager.levelFailPanel") && Time.timeScale == 0);
        Assert.Contains("analytics: level fail 1", printed);
        Assert.Contains("ad: unity video", printed);
        // GameOver left time stopped, so it is restarted here before the next checks that depend
        // on time passing.
        Time.timeScale = 1;
        // With the confirm panel open, GameOver is expected to show no fail panel and to leave
        // time running.
        Run("click GamePlayManager.toggleConfirmPanel true", "click GamePlayManager.GameOver", "wait 0.02");
        Assert.False(Shown("GamePlayManager.levelFailPanel"));
        Assert.Equal(1, Time.timeScale);
        Level(1);
        // Setting isLevelFail alone is enough for the fail panel to appear within a frame.
        GameConstants.isLevelFail = true;
        Run("wait 0.02");
        Assert.True(Shown("GamePlayManager.levelFailPanel") && Time.timeScale == 0);
    }

    [Fact]
    public void Completing_unlocks_the_next_level_once_and_logs_the_completed_one()
    {
        Level(1);
        // LevelComplete is clicked twice, but the level advances, unlocks and counts toward the
        // rate prompt only once, giving 2, 2 and 1.
        var printed = Run("click GamePlayManager.LevelComplete", "click GamePlayManager.LevelComplete", "wait 0.02");
        Assert.True(Shown("GamePlayManager.levelCompletePanel") && Time.timeScale == 0);
        Assert.Equal(2, GameConstants.activeLevel);
        Assert.Equal(2, PlayerPrefs.GetInt("unlockedLevels"));
        Assert.Equal(1, GameConstants.rateUsCount);
        Assert.Contains("analytics: level complete 1", printed);
        Assert.Contains("ad: chartboost interstitial", printed);
        Level(2);
        // Setting the completion flag on level 2 shows the panel and advances activeLevel to 3.
        GameConstants.isLevelComplete = true;
        Run("wait 0.02");
        Assert.True(Shown("GamePlayManager.levelCompletePanel") && GameConstants.activeLevel == 3);
    }

    [Fact]
    public void After_a_level_the_buttons_replay_leave_and_toggle_panels()
    {
        Level(1);
        // Restarting after a completion reloads GamePlay at the same level with the completion
        // flag cleared.
        Run("click GamePlayManager.LevelComplete", "click GamePlayManager.restartGame", "wait 0.02");
        Assert.Equal(1, GameConstants.activeLevel);
        Assert.Equal("GamePlay", PlayerLoop.sceneName);
        Assert.False(GameConstants.isLevelComplete);
        Assert.Contains("ad: admob interstitial", Run("click GamePlayManager.restartGameWithAd", "wait 0.02"));
        Run("click GamePlayManager.toggleConfirmPanel true");
        Assert.True(Shown("GamePlayManager.confirmPanel") && !Shown("GamePlayManager.levelFailPanel"));
        Run("click GamePlayManager.toggleConfirmPanel false", "click GamePlayManager.toggleUnlockPanel true");
        Assert.True(!Shown("GamePlayManager.confirmPanel") && Shown("GamePlayManager.levelFailPanel") && Shown("GamePlayManager.unlockPanel"));
        // Closing the complete panel is expected to restart time.
        Run("click GamePlayManager.LevelComplete", "click GamePlayManager.toggleComplatePanel false");
        Assert.True(!Shown("GamePlayManager.levelCompletePanel") && Time.timeScale == 1);
        foreach (var (button, scene) in new[] { ("toMainMenu", "MainMenu"), ("toMainMenuWithAd", "MainMenu"), ("gotoLevelSelection", "LevelSelection"), ("toVehicleSelection", "CharacterSelection") })
        {
            // Each exit button is pressed from a freshly started level 1 so that earlier scene
            // changes do not carry over.
            Level(1);
            Run("click GamePlayManager." + button, "wait 0.02");
            Assert.Equal(scene, PlayerLoop.sceneName);
        }
    }

    [Fact]
    public void A_rewarded_ad_skips_the_level_and_without_one_says_so()
    {
        Level(3);
        // Pressing the button right after the level starts finds no reward ready, so a message is
        // shown and the level stays at 3.
        Run("click GamePlayManager.ShowRewardedAd");
        Assert.Equal("No Reward At the Moment", Text("GamePlayManager.rewardText"));
        Assert.Equal(3, GameConstants.activeLevel);
        // After 3.1 seconds a rewarded ad is ready, and watching it skips level 3: the skip is
        // logged, levels 4 and unlocked 4 are saved, and level selection opens.
        Assert.Contains("analytics: RewardedVideo UnitySkipLevel 3", Run("wait 3.1", "click GamePlayManager.ShowRewardedAd", "wait 0.02"));
        Assert.Equal(4, GameConstants.activeLevel);
        Assert.Equal(4, PlayerPrefs.GetInt("unlockedLevels"));
        Assert.Equal("LevelSelection", PlayerLoop.sceneName);
        Level(1);
        Assert.Contains("ad: admob rewarded video not loaded", Run("click GamePlayManager.showAdmobRewardedVideo"));
    }

    [Fact]
    public void Rating_opens_the_store_and_hides_the_prompt_for_good()
    {
        Level(1);
        // A count of 3 makes the next toggle the fourth, so the prompt appears.
        GameConstants.rateUsCount = 3;
        Run("click GamePlayManager.toggleRatePanel true");
        Assert.True(Shown("GamePlayManager.rateUsPanel"));
        Assert.Contains("open url: " + GameConstants.rateUsLink, Run("click GamePlayManager.RateUs"));
        Assert.Equal(1, PlayerPrefs.GetInt("rateUs"));
        Assert.False(Shown("GamePlayManager.rateUsPanel"));
        // Once rateUs is saved as 1, further toggles are expected never to show the prompt.
        for (int i = 0; i < 4; i++) Run("click GamePlayManager.toggleRatePanel true");
        Assert.False(Shown("GamePlayManager.rateUsPanel"));
    }

    [Fact]
    public void Rate_prompt_shows_on_every_fourth_completion()
    {
        Level(1);
        for (int i = 0; i < 3; i++) Run("click GamePlayManager.toggleRatePanel true");
        Assert.False(Shown("GamePlayManager.rateUsPanel"));
        Run("click GamePlayManager.toggleRatePanel true");
        Assert.True(Shown("GamePlayManager.rateUsPanel"));
        // The fourth toggle shows the prompt and resets the count to 0.
        Assert.Equal(0, GameConstants.rateUsCount);
    }

    [Fact]
    public void Driving_controls_brake_reset_steer_and_hide_the_player()
    {
        Level(1);
        var driller = Gpm.player;
        Run("click GamePlayManager.toggleHandBrake");
        Assert.True(driller.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal("GamePlayManager.brakeOnBtn", Get("GamePlayManager.handBrakeBtn").GetComponent<Image>().sprite.name);
        Run("click GamePlayManager.toggleHandBrake");
        Assert.False(driller.GetComponent<Rigidbody>().isKinematic);
        // resetCar keeps only the yaw, so (30, 90, 170) becomes (0, 90, 0), and it lifts the car
        // by 3, moving it from (1, 1, 1) to (1, 4, 1).
        driller.transform.rotation = Quaternion.Euler(30, 90, 170);
        Run("place CraneAnimations.craneDriller 1 1 1", "click GamePlayManager.resetCar");
        Assert.Equal(new Vector3(0, 90, 0), driller.transform.eulerAngles);
        Assert.Equal(new Vector3(1, 4, 1), driller.transform.position);
        Run("click GamePlayManager.changeControls");
        Assert.False(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.Equal("GamePlayManager.steeringBtn", Get("GamePlayManager.changeControlsBtn").GetComponent<Image>().sprite.name);
        Run("click GamePlayManager.changeControls");
        Assert.True(RCC_Settings.Instance.useSteeringWheelForSteering);
        Assert.Equal("GamePlayManager.ButtonBtn", Get("GamePlayManager.changeControlsBtn").GetComponent<Image>().sprite.name);
        Run("click LevelManager.changeControls");
        // LevelManager's control change sets the third-person camera distance to 8.1 and its
        // height to 5.5.
        Assert.Equal((8.1f, 5.5f), (Object.FindObjectOfType<RCC_Camera>().TPSDistance, Object.FindObjectOfType<RCC_Camera>().TPSHeight));
        Run("click LevelManager.togglePlayer false");
        Assert.False(driller.activeSelf || Shown("GamePlayManager.mainCam") || Shown("GamePlayManager.carControls"));
        Run("click LevelManager.togglePlayer true");
        Assert.True(driller.activeSelf && Shown("GamePlayManager.mainCam") && Shown("GamePlayManager.carControls"));
    }

    [Fact]
    public void Tracked_vehicles_spin_their_wheels_while_held_and_scroll_their_tracks()
    {
        Level(7);
        var tyre = Get("CraneAnimations.rollerTyres[0]");
        // On level 7, holding the up button enables tyre rotation and keeps the body
        // non-kinematic, and releasing it disables the rotation and makes the body kinematic.
        Run("click GamePlayManager.offsetUp true", "wait 0.1");
        Assert.True(tyre.GetComponent<AutoMoveAndRotate>().enabled);
        Assert.NotEqual(0, tyre.transform.eulerAngles.x);
        Assert.False(Gpm.player.GetComponent<Rigidbody>().isKinematic);
        Run("click GamePlayManager.offsetUp false");
        Assert.False(tyre.GetComponent<AutoMoveAndRotate>().enabled);
        Assert.True(Gpm.player.GetComponent<Rigidbody>().isKinematic);
        Level(6);
        // On level 6 the down button scrolls the road creator's tracks to a positive x offset, and
        // the up button scrolls the road destroyer's tracks to a negative one.
        Run("click GamePlayManager.offsetDon true", "wait 0.04");
        Assert.True(Get("CraneAnimations.roadCreatorTracks[1]").GetComponent<MeshRenderer>().material.mainTextureOffset.x > 0);
        Run("click GamePlayManager.offsetDon false", "click GamePlayManager.offsetUp true", "wait 0.04");
        Assert.True(Get("CraneAnimations.roadDestroyerTracks[0]").GetComponent<MeshRenderer>().material.mainTextureOffset.x < 0);
    }

    [Fact]
    public void Quitting_from_gameplay_logs_the_minutes_played_and_saves()
    {
        Level(1);
        // The prefs file is deleted first, so finding unlockedLevels in it proves that quitting
        // saved it; 270 seconds is logged as 4.5 minutes in the GreaterThanFour bucket.
        File.Delete(PlayerPrefs.path);
        Time.time = 270;
        Assert.Contains("analytics: GamePlay MinutesPlayed:GreaterThanFour 4.5", Run("quit"));
        Assert.Contains("unlockedLevels=1", File.ReadAllText(PlayerPrefs.path));
    }

    [Fact]
    public void Minutes_played_fall_in_the_highest_bucket_they_pass()
    {
        Level(1);
        // The bucket is the highest one the minutes strictly exceed: 30 seconds (0.5 minutes)
        // falls in Zero, 120 seconds (2 minutes) in One, 180.6 seconds (3.01 minutes) in Three and
        // 301 seconds in Five.
        foreach (var (seconds, bucket) in new[] { (30f, "Zero"), (120f, "One"), (180.6f, "Three"), (301f, "Five") })
        {
            Time.time = seconds;
            Assert.EndsWith("MinutesPlayed:GreaterThan" + bucket + " " + seconds / 60 + "\n", Run("click GamePlayManager.logGameTime"));
        }
        // A play time of zero is expected to end with a "min: 0" line instead of a bucket.
        Time.time = 0;
        Assert.EndsWith("min: 0\n", Run("click GamePlayManager.logGameTime"));
    }

    [Fact]
    public void Fade_goes_to_black_and_back_two_seconds_later()
    {
        Level(1);
        // The fade reaches full black by 1.1 seconds and is back to clear by 2.9 seconds.
        Run("click GamePlayManager.fadeIn 1", "wait 1.1");
        Assert.Equal(1, Get("CameraFade").GetComponent<iTween>().level);
        Run("wait 1.8");
        Assert.Equal(0, Get("CameraFade").GetComponent<iTween>().level);
    }

    [Fact]
    public void Level_five_completes_only_at_exactly_twelve()
    {
        Level(5);
        // Level 5 is expected to complete at exactly 12, so a count of 13 does not complete it.
        GameConstants.parkingCount = 13;
        Run("wait 0.02");
        Assert.False(GameConstants.isLevelComplete);
        GameConstants.parkingCount = 12;
        Run("wait 0.02");
        Assert.True(GameConstants.isLevelComplete);
    }

    [Fact]
    public void Next_level_saves_the_unlock_only_from_the_highest_unlocked_level()
    {
        Level(3);
        // Advancing from the highest unlocked level saves the new level as unlocked, while
        // advancing from below it, here from 4 with 6 unlocked, leaves the saved value alone.
        Run("click GamePlayManager.nextLevel");
        Assert.Equal((4, 4), (GameConstants.activeLevel, PlayerPrefs.GetInt("unlockedLevels")));
        PlayerPrefs.SetInt("unlockedLevels", 6);
        Run("click GamePlayManager.nextLevel");
        Assert.Equal((5, 6), (GameConstants.activeLevel, PlayerPrefs.GetInt("unlockedLevels")));
        // With prefs cleared and activeLevel at 0, the next level is 1, and 1 is saved as
        // unlocked.
        PlayerPrefs.DeleteAll();
        GameConstants.activeLevel = 0;
        Run("click GamePlayManager.nextLevel");
        Assert.Equal((1, 1), (GameConstants.activeLevel, PlayerPrefs.GetInt("unlockedLevels")));
    }
}
