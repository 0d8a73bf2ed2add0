/*
 * Runs scripted scenes to check how DestinationPoint objects react to the vehicles, tools and
 * cargo that touch them, with one scenario per test. Each test loads a level with Level and then
 * passes Run a sequence of command strings such as spawn, place, collide, trigger, click and wait.
 * It then asserts on visibility, materials, sounds, GameConstants counters and the radial bar's
 * Fill. Objects are addressed by the name given at spawn or by a dotted path into a manager's
 * fields, and later commands in a test depend on the state the earlier ones left.
 */
using UnityEngine;
using Xunit;

public class DestinationPointTests : Play
{
    /// <summary>
    /// Returns the name of the material on the named object's MeshRenderer, so tests can check
    /// which level material a zone was switched to.
    /// </summary>
    static string Material(string name) => Get(name).GetComponent<MeshRenderer>().material.name;

    [Fact]
    public void Arrows_turn_to_a_destination_that_is_not_the_player()
    {
        Level(1);
        // The destination is placed on the +x axis, and the assertion expects arrow 1 to yaw to 90
        // degrees, compared to three decimal places.
        Run("spawn d Finish DestinationPoint", "place d 10 0 0", "spawn p Player DestinationPoint", "wait 0.04");
        Assert.Equal(90, Get("GamePlayManager.arrow[1]").transform.eulerAngles.y, 3);
    }

    [Fact]
    public void Touching_a_stone_breaks_it_on_its_timer_and_leaving_stops_the_particles()
    {
        Level(1);
        // A 0.5 second contact is too short to break the stone, so the particles are running at
        // 0.3 seconds and are expected to stop once the contact has ended, while the stone stays
        // visible.
        Run("spawn s stone DestinationPoint", "collide s CraneAnimations.craneDriller 0.5", "wait 0.3");
        Assert.True(Shown("CraneAnimations.drillerParticles"));
        Run("wait 0.3");
        Assert.False(Shown("CraneAnimations.drillerParticles"));
        Assert.True(Shown("s"));
        // A 2 second contact outlasts the break timer, so by 1.5 seconds the stone is gone (Get
        // returns null), one parking point is counted and the stone's own particles are showing.
        Run("collide s CraneAnimations.craneDriller 2", "wait 1.5");
        Assert.Null(Get("s"));
        Assert.Equal(1, GameConstants.parkingCount);
        Assert.True(Shown("s.drillerParticles"));
    }

    [Fact]
    public void Cutter_fills_the_bar_to_show_the_rocks_and_switching_it_off_empties_it()
    {
        Level(1);
        // After 5 seconds of cutter contact the fill is expected at 0.5 (checked to one decimal),
        // and a 10.5 second contact completes the break further down, which fits a bar that fills
        // over about ten seconds.
        Run("spawn s stone DestinationPoint", "spawn t tool", "click GamePlayManager.toggleCutter true", "trigger s t 5.2", "wait 5");
        Assert.True(Gpm.cutterSound.isPlaying && Shown("s.cutterParticles"));
        Assert.Equal(0.5f, Fill, 1);
        // Switching the cutter off is expected to zero the fill, silence the cutter and hide the
        // radial bar within 0.3 seconds.
        Run("click GamePlayManager.toggleCutter false", "wait 0.3");
        Assert.True(Fill == 0 && !Gpm.cutterSound.isPlaying && !Shown("GamePlayManager.radialProgressBar"));
        Run("spawn r stone DestinationPoint", "click GamePlayManager.toggleCutter true", "trigger r t 10.5", "wait 10.7");
        Assert.True(Shown("r.objHide") && Shown("r.nextDestination") && !Shown("r"));
        Assert.Equal(1, GameConstants.parkingCount);
        Level(2);
        // On level 2 the driller toggle is used instead, and only the drill sound, the particles
        // and a nonzero fill after one second are checked.
        Run("spawn s stone DestinationPoint", "spawn t tool", "click GamePlayManager.toggleDriller true", "trigger s t 1", "wait 1");
        Assert.True(Gpm.drillSound.isPlaying && Shown("s.drillerParticles") && Fill > 0);
    }

    [Fact]
    public void The_scoops_twenty_fourth_hit_breaks_the_stone()
    {
        Level(1);
        Run("spawn s stone DestinationPoint", "spawn scoop scoop");
        // Twenty-three scoop hits leave the stone standing with the drill sound playing, and the
        // twenty-fourth hit breaks it.
        for (int i = 0; i < 23; i++) Run("trigger s scoop");
        Run("wait 0.06");
        Assert.True(Shown("s") && Gpm.drillSound.isPlaying);
        Run("trigger s scoop", "wait 0.04");
        Assert.True(!Shown("s") && Shown("s.objHide") && Shown("s.nextDestination") && !Gpm.drillSound.isPlaying);
        Assert.Equal(1, GameConstants.parkingCount);
    }

    [Fact]
    public void Excavator_gravel_moves_to_the_truck_and_the_sixth_dump_hands_over()
    {
        Level(4);
        Run("spawn stand stand DestinationPoint", "spawn basket basket DestinationPoint", "spawn scoop scoop", "spawn sand sand DestinationPoint");
        // Each of the five stand-then-basket cycles is expected to shrink the gravel by 0.0007 on
        // x and grow the truck gravel by 0.0005 on y, giving 0.9965 and 1.0025 after five cycles
        // with a parking count of 5.
        for (int i = 0; i < 5; i++) Run("trigger scoop stand", "wait 0.06", "trigger scoop basket", "wait 0.06");
        Assert.Equal(1 - 5 * 0.0007f, Get("LevelManager.level3Gravel").transform.localScale.x, 4);
        Assert.Equal(1 + 5 * 0.0005f, Get("LevelManager.level3FakeTruckGravel").transform.localScale.y, 4);
        Assert.Equal(5, GameConstants.parkingCount);
        // The sixth dump hands control over, so after 1.3 seconds the dump truck is the player,
        // the excavator is hidden and activeCharacter is 3.
        Run("trigger scoop stand", "wait 0.06", "trigger scoop basket", "wait 1.3");
        Assert.Same(Get("CraneAnimations.dumpTruck"), Gpm.player);
        Assert.True(Shown("CraneAnimations.dumpTruck") && !Shown("CraneAnimations.excavator") && Shown("LevelManager.level3SecondObj"));
        Assert.Equal(3, GameConstants.activeCharacter);
        Run("collide sand CraneAnimations.dumpTruck", "wait 0.04");
        Assert.True(Shown("CraneAnimations.excavatorGold"));
    }

    [Fact]
    public void Zones_fill_the_radial_bar_then_do_their_levels_part()
    {
        Level(3);
        Run("spawn r roller DestinationPoint", "trigger r CraneAnimations.roadDestroyer 10.5", "wait 10.6");
        Assert.Equal("LevelManager.level3NewMaterial", Material("r.objHide"));
        Assert.True(Shown("r.nextDestination") && GameConstants.parkingCount == 1);
        Run("spawn e End DestinationPoint", "trigger e CraneAnimations.roadDestroyer 10.5", "wait 11.2");
        Assert.True(GameConstants.isLevelComplete);
        Level(4);
        // A 3 second contact ends before the zone completes, and the zone is expected to leave the
        // fill at zero with the bar hidden.
        Run("spawn s Start DestinationPoint", "trigger s CraneAnimations.excavator 3", "wait 3.1");
        Assert.True(Fill == 0 && !Shown("GamePlayManager.radialProgressBar"));
        Run("trigger s CraneAnimations.excavator 10.5", "wait 10.6");
        Assert.Equal("Now Dump All the Stone Gravel on the Destroyed Road", Text("DialogScript.objText"));
        Assert.True(GameConstants.firstObjectiveCleared && !Shown("s"));
        Level(2);
        // The longer 11.8 second wait covers the vehicle handover, after which the camera is
        // expected to follow the new player.
        Run("spawn s Start DestinationPoint", "trigger s CraneAnimations.bullDozer 10.5", "wait 11.8");
        Assert.True(Shown("CraneAnimations.dumpTruck") && !Shown("CraneAnimations.bullDozer") && Shown("s.nextDestination"));
        Assert.Same(Gpm.player, Object.FindObjectOfType<RCC_Camera>().playerCar);
        Level(1);
        Run("spawn f Finish DestinationPoint", "trigger f CraneAnimations.craneDriller 10.5", "wait 11.8");
        Assert.True(GameConstants.isLevelComplete && Get("CameraFade") != null);
    }

    [Fact]
    public void Rolling_shrinks_boxes_until_the_eighth_completes_and_rolls_destinations()
    {
        Level(2);
        Run("spawn d roller DestinationPoint", "collide d CraneAnimations.bullDozer 2", "wait 2");
        Assert.True(Shown("d.nextDestination") && GameConstants.parkingCount == 1);
        // Presetting hitCount to 6 means the two box completions that follow bring it to eight,
        // and the level is expected to complete only about a second after they finish.
        GameConstants.hitCount = 6;
        Run("spawn a box DestinationPoint", "spawn b box DestinationPoint", "spawn r roller", "trigger a r 9.2", "trigger b r 9.2", "wait 9.3");
        Assert.True(Get("a").transform.localScale.z <= 0.68f);
        Assert.Equal("7 / 1", Text("GamePlayManager.countText"));
        Assert.False(GameConstants.isLevelComplete);
        Run("wait 1");
        Assert.True(GameConstants.isLevelComplete);
    }

    [Fact]
    public void Dumping_on_the_street_lays_the_new_material_on_level_four()
    {
        Level(4);
        Run("spawn street Street DestinationPoint", "spawn stand stand", "trigger street stand", "wait 0.04");
        Assert.True(Shown("CraneAnimations.dumpTruckParticles"));
        Assert.Equal("LevelManager.level4NewMaterial", Material("street"));
        Assert.Equal(1, GameConstants.parkingCount);
        // Dumping on the "one" zone is expected to switch off the truck particles that the street
        // dump turned on.
        Run("spawn one one DestinationPoint", "trigger one stand", "wait 0.06");
        Assert.False(Shown("CraneAnimations.dumpTruckParticles"));
        Run("spawn basket basket DestinationPoint", "spawn truck truck", "trigger basket truck", "wait 0.06");
        // The particles are forced on so the second truck trigger can be seen switching them off.
        Get("basket.dumperParticles").SetActive(true);
        Run("trigger basket truck", "wait 0.06");
        Assert.False(Shown("basket.dumperParticles"));
        // A second dump on the same street is expected to leave the particles off and the parking
        // count at 1.
        Run("trigger street stand", "wait 0.04");
        Assert.False(Shown("CraneAnimations.dumpTruckParticles"));
        Assert.Equal(1, GameConstants.parkingCount);
        Get("CraneAnimations.dumpTruckParticles").SetActive(true);
        // The DestinationPoint test button is also expected to switch off the truck particles.
        Run("click DestinationPoint.test");
        Assert.False(Shown("CraneAnimations.dumpTruckParticles"));
    }

    [Fact]
    public void Cargo_on_the_grass_fails_the_level()
    {
        Level(1);
        Run("spawn grass Grass DestinationPoint", "spawn cargo cargo", "trigger grass cargo", "wait 0.04");
        Assert.True(GameConstants.isLevelFail && Shown("GamePlayManager.levelFailPanel"));
    }
}
