/*
 * Drives gameplay scripts through typed host lines and checks the scene objects, sounds and
 * `GameConstants` flags at set moments of game time. Each test either enters a level with `Level`,
 * which passes through the main menu and level selection, or spawns a script's object on its own
 * and moves it with `place`, `set`, `click`, `collide` and `wait` lines. Timings are cumulative:
 * each `wait` adds to the game time already run. The `Play` constructor resets `GameConstants`
 * before each test, so a flag set in one test does not carry into the next.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelScriptTests : Play
{
    [Fact]
    public void Obstacle_crash_stops_and_blinks_then_fails_and_the_end_completes()
    {
        Level(1);
        // A crash shows at 0.04 s. The blink has ended by 0.54 s without failing the level, and
        // failure is flagged by 3.04 s. The end object reaches completion at the same 3.04 s mark.
        Run("spawn o obstacle Obstacles", "trigger o CraneAnimations.craneDriller", "wait 0.04");
        Assert.True(Gpm.player.GetComponent<Rigidbody>().isKinematic && Gpm.crashSound.isPlaying);
        Assert.Equal(0, Get("o").GetComponent<Animator>().speed);
        Assert.Equal("o.materialToRender", Get("o").GetComponent<MeshRenderer>().material.name);
        Run("wait 0.5");
        Assert.Equal("Default-Material", Get("o").GetComponent<MeshRenderer>().material.name);
        Assert.False(GameConstants.isLevelFail);
        Run("wait 2.5");
        Assert.True(GameConstants.isLevelFail);
        Level(1);
        Run("spawn e End Obstacles", "trigger e CraneAnimations.craneDriller", "wait 3.04");
        Assert.True(GameConstants.isLevelComplete);
    }

    [Fact]
    public void Garbage_truck_picks_drops_fades_and_returns_and_enemies_cost_time()
    {
        Level(1);
        var timer = Object.FindObjectOfType<Timer>();
        Run("spawn g truck GarbageTruck", "spawn enemy Enemy", "click GarbageTruck.CivilianReturn", "click GarbageTruck.pickUpGarbage", "wait 0.02");
        float left = timer.timeLeft;
        // The expected drop is the 3 seconds the enemy collision costs plus the 0.02 s the timer
        // runs during the wait, compared to three decimal places.
        Run("collide g enemy", "wait 0.02");
        Assert.Equal(left - 3.02f, timer.timeLeft, 3);
        Assert.True(Get("g").GetComponent<Animator>().GetBool("isPick"));
        // Picking up reparents the trash can under the hooks, so both `Get` results must refer to
        // the same `Transform`.
        Assert.Same(Get("g.hooks").transform, Get("g.trashCan").transform.parent);
        Assert.True(Get("g.civilian").GetComponent<Animator>().GetBool("isWalking") && Get("g.civilian").GetComponent<MyWayPoint>().reverse);
        Run("wait 5");
        Assert.False(Shown("g.civilian"));
        Run("wait 2");
        Assert.True(Get("g").GetComponent<Animator>().GetBool("isDrop"));
        Run("wait 7");
        Assert.NotNull(Get("CameraFade"));
        Run("wait 1.4");
        Assert.False(Shown("g.trashCan") || Shown("g.garbage"));
        Assert.True(Shown("GamePlayManager.mainCanvas"));
        Run("wait 1.5");
        Assert.True(GameConstants.isLevelComplete);
        // On level 4 the first `returnToGame` click only shows the next destination, and only a
        // second click completes the level, 1.52 s later.
        Level(4);
        Run("spawn g truck GarbageTruck", "click GarbageTruck.returnToGame", "wait 2");
        Assert.True(Shown("g.nextDestination") && !GameConstants.isLevelComplete);
        Run("click GarbageTruck.returnToGame", "wait 1.52");
        Assert.True(GameConstants.isLevelComplete);
    }

    [Fact]
    public void Excavator_sliders_turn_its_parts_within_their_limits_unless_entryCheck()
    {
        Level(4);
        // After 0.4 s at full slider every part sits at its upper limit: body 88 on z, hand 60,
        // tool 60 and scoop 90 on x.
        Run("slide GamePlayManager.bodySlider 1", "slide GamePlayManager.handSlider 1", "slide GamePlayManager.toolSlider 1", "slide GamePlayManager.scoopSlider 1", "wait 0.4");
        Assert.Equal(88, Get("ExcavatorScript.excavatorMainBody").transform.localEulerAngles.z);
        Assert.Equal(60, Get("ExcavatorScript.excavatorHand").transform.localEulerAngles.x);
        Assert.Equal(60, Get("ExcavatorScript.excavatorTool").transform.localEulerAngles.x);
        Assert.Equal(90, Get("ExcavatorScript.excavatorScoop").transform.localEulerAngles.x);
        // With `entryCheck` set, a reverse body slide for 0.1 s leaves the body at 88, so the
        // slider input is ignored.
        GameConstants.entryCheck = true;
        Run("slide GamePlayManager.bodySlider -1", "wait 0.1");
        Assert.Equal(88, Get("ExcavatorScript.excavatorMainBody").transform.localEulerAngles.z);
    }

    [Fact]
    public void Clamped_parts_turn_back_across_zero_to_their_lower_limit()
    {
        Level(4);
        // `localEulerAngles` reports angles in 0 to 360, so a body limit of -88 reads as 272 (360
        // - 88) and a hand limit of -60 reads as 300. Tool and scoop stop at 2.
        Run("slide GamePlayManager.bodySlider -1", "slide GamePlayManager.handSlider -1", "slide GamePlayManager.toolSlider -1", "slide GamePlayManager.scoopSlider -1", "wait 1.2");
        Assert.Equal(272, Get("ExcavatorScript.excavatorMainBody").transform.localEulerAngles.z, 3);
        Assert.Equal(300, Get("ExcavatorScript.excavatorHand").transform.localEulerAngles.x, 3);
        Assert.Equal(2, Get("ExcavatorScript.excavatorTool").transform.localEulerAngles.x, 3);
        Assert.Equal(2, Get("ExcavatorScript.excavatorScoop").transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void Dialog_box_shows_and_hides_and_the_objective_is_typed_letter_by_letter()
    {
        Level(1);
        Assert.True(Shown("DialogScript.objBox") && !Shown("GamePlayManager.mainCanvas"));
        Run("click DialogScript.hideDialogBox");
        Assert.True(!Shown("DialogScript.objBox") && Shown("GamePlayManager.mainCanvas"));
        Run("click DialogScript.showObjectiveBox Go", "wait 0.1");
        // The typed text starts with a space. After 0.1 s only " G" shows while the typewriter
        // sound plays and OK is hidden. By 0.3 s the full " Go" is in place, the sound has stopped
        // and OK is shown.
        Assert.Equal(" G", Text("DialogScript.dialogText"));
        Assert.True(Gpm.typeWriterSound.isPlaying && !Shown("DialogScript.okBtn"));
        Run("wait 0.2");
        Assert.Equal(" Go", Text("DialogScript.dialogText"));
        Assert.True(!Gpm.typeWriterSound.isPlaying && Shown("DialogScript.okBtn"));
        // After `hideObjBox` the dialog and the main canvas are both hidden at 2.7 s. The canvas
        // returns by 2.8 s.
        Run("click DialogScript.hideObjBox", "wait 2.7");
        Assert.False(Shown("DialogScript") || Shown("GamePlayManager.mainCanvas"));
        Run("wait 0.1");
        Assert.True(Shown("GamePlayManager.mainCanvas"));
    }

    [Fact]
    public void Direction_arrows_show_in_turn_for_ever()
    {
        Run("spawn a arrows DirectionArrowAnim", "wait 0.02");
        // One arrow shows at a time, moving on every 0.72 s. The fourth check, back at arrow 0,
        // proves the cycle wraps.
        foreach (var shown in new[] { 0, 1, 2, 0 })
        {
            // xUnit compares the two sequences element by element, so exactly the arrow at index
            // `shown` must be active.
            Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == shown), new[] { 0, 1, 2 }.Select(i => Shown("a.Arrows[" + i + "]")));
            Run("wait 0.72");
        }
    }

    [Fact]
    public void Grenade_pushes_the_bodies_in_its_radius_keeps_enemies_kinematic_and_goes()
    {
        // With the grenade left where it spawns, the rock at x 2 gains positive x velocity while
        // the rock at x 6 stays still, so the blast reaches the first but not the second. The
        // blast lands between 2.9 and 3.1 s.
        Run("spawn g grenade Grenade", "spawn near rock", "place near 2 0 0", "spawn far rock", "place far 6 0 0", "spawn enemy Enemy", "place enemy 0 2 0", "wait 2.9");
        Assert.Equal(Vector3.zero, Get("near").GetComponent<Rigidbody>().velocity);
        Run("wait 0.2");
        Assert.True(Get("near").GetComponent<Rigidbody>().velocity.x > 0);
        Assert.Equal(Vector3.zero, Get("far").GetComponent<Rigidbody>().velocity);
        Assert.True(Get("enemy").GetComponent<Rigidbody>().isKinematic);
        Assert.Null(Get("g"));
    }

    [Fact]
    public void IK_moves_the_right_hand_to_its_target_with_its_weight()
    {
        Run("spawn h hand IKHandling", "place h.IKTarget 1 2 3", "wait 0.04");
        Assert.Equal(1, Get("h").GetComponent<Animator>().rightHandWeight);
        Assert.Equal(new Vector3(1, 2, 3), Get("h").GetComponent<Animator>().rightHandPosition);
    }

    [Fact]
    public void Load_player_shows_the_chosen_characters_object_or_material()
    {
        // Character 2 maps to index 1 in both the object array and the material array.
        GameConstants.activeCharacter = 2;
        Run("spawn o player LoadPlayer", "spawn m player LoadPlayer", "set m LoadPlayer.isMaterial true", "wait 0.02");
        Assert.True(Shown("o.objectsToRender[1]") && !Shown("o.objectsToRender[0]"));
        Assert.Equal("m.materialToRender[1]", Get("m").GetComponent<MeshRenderer>().material.name);
    }

    [Fact]
    public void Waypoint_walker_stops_at_the_last_point_and_loops_in_reverse_or_at_random()
    {
        // A plain walker stops at the last point, z 2, and clears `go`. A reverse walker keeps
        // moving, staying between 0.9 and 2. A random walker keeps `go` true.
        Run("spawn w walker MyWayPoint", "place w.waypoints[0] 0 0 1", "place w.waypoints[1] 0 0 2", "wait 1.5");
        Assert.Equal(2, Get("w").transform.position.z, 0);
        Assert.False(Get("w").GetComponent<MyWayPoint>().go);
        Run("spawn r walker MyWayPoint", "set r MyWayPoint.reverse true", "place r.waypoints[0] 0 0 1", "place r.waypoints[1] 0 0 2", "wait 1.5");
        Assert.True(Get("r").GetComponent<MyWayPoint>().go);
        Assert.InRange(Get("r").transform.position.z, 0.9f, 2);
        Run("spawn x walker MyWayPoint", "set x MyWayPoint.rand true", "place x.waypoints[1] 0 0 1", "wait 1");
        Assert.True(Get("x").GetComponent<MyWayPoint>().go);
    }

    [Fact]
    public void Test_screen_logs_when_enabled_and_disabled()
    {
        Assert.Contains("Screen Enabled", Run("spawn m screen MyTest", "wait 0.02"));
        // `Run` with no lines returns everything printed so far, so this checks that nothing up to
        // now logged the disable.
        Assert.DoesNotContain("Screen Disabled", Run());
        // Leaving the menu scene disables the spawned screen object, which triggers the disable
        // log.
        Assert.Contains("Screen Disabled", Run("click MainMenu.toLevelSelection", "wait 0.02"));
    }
}
