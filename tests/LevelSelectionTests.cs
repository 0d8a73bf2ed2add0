/*
 * Tests the level selection screen, reached through the main menu after the unlocked level count
 * is stored in `PlayerPrefs`. The tests check lock icons, the three wrapping pages, level choice
 * against the unlock count, the loading bar and each route out of the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelSelectionTests : Play
{
    /// <summary>
    /// Stores the unlock count before `Host.Start` so the menu and selection scenes read it when
    /// they open.
    /// </summary>
    void Open(int unlocked)
    {
        PlayerPrefs.SetInt("unlockedLevels", unlocked);
        Host.Start();
        Run("click MainMenu.toLevelSelection", "wait 0.02");
    }

    [Fact]
    public void Locks_of_the_unlocked_levels_are_hidden()
    {
        // Locks are zero-based, so with 3 levels unlocked `locks[2]` (level 3) is hidden and
        // `locks[3]` (level 4) still shows.
        Open(3);
        Assert.False(Shown("LevelSelection.locks[2]"));
        Assert.True(Shown("LevelSelection.locks[3]"));
    }

    [Fact]
    public void Pages_wrap_from_three_to_one_and_from_one_to_three()
    {
        // Pages wrap: three `nextLevels` clicks return to the first page, and one `prevLevel`
        // click from there goes to the third.
        Open(1);
        Run("click LevelSelection.nextLevels");
        Assert.True(Shown("LevelSelection.secondLevels"));
        Assert.False(Shown("LevelSelection.firstLevels"));
        Run("click LevelSelection.nextLevels", "click LevelSelection.nextLevels");
        Assert.True(Shown("LevelSelection.firstLevels"));
        Run("click LevelSelection.prevLevel");
        Assert.True(Shown("LevelSelection.thirdLevels"));
        Assert.False(Shown("LevelSelection.firstLevels"));
    }

    [Fact]
    public void Choosing_the_highest_unlocked_level_selects_it_and_the_next_shows_the_lock()
    {
        Open(3);
        Run("click LevelSelection.selectLevel 3");
        Assert.Equal(3, GameConstants.activeLevel);
        Assert.True(Shown("LevelSelection.selectBtn"));
        // Level 4 is past the unlock count, so the choice stays at 3 and the locked panel replaces
        // the select button.
        Run("click LevelSelection.selectLevel 4");
        Assert.Equal(3, GameConstants.activeLevel);
        Assert.True(Shown("LevelSelection.levelLockedPanel"));
        Assert.False(Shown("LevelSelection.selectBtn"));
    }

    [Fact]
    public void Playing_opens_level_one_unless_chosen_and_the_loading_bar_fills_first()
    {
        Open(1);
        // No level is chosen on this visit, so `toGamePlay` plays level 1 even though 4 was
        // preset.
        GameConstants.activeLevel = 4;
        Run("click LevelSelection.toGamePlay", "wait 0.02");
        Assert.Equal(1, GameConstants.activeLevel);
        Assert.Equal("GamePlay", PlayerLoop.sceneName);
        Open(1);
        var slider = Get("LevelSelection.loadingSlider").GetComponent<Slider>();
        // Loading shows at once, but the scene still changes only after the bar is full, between
        // 0.1 and 0.3 s.
        Run("click LevelSelection.startLoading");
        Assert.True(Shown("LevelSelection.loading"));
        Run("wait 0.1");
        Assert.Equal("LevelSelection", PlayerLoop.sceneName);
        Run("wait 0.2");
        Assert.Equal(1, slider.value);
        Assert.Equal("GamePlay", PlayerLoop.sceneName);
    }

    [Fact]
    public void Back_key_menu_and_panels()
    {
        Open(1);
        Run("click LevelSelection.toggleLockPanel true", "click LevelSelection.toggleStorePanel true");
        Assert.True(Shown("LevelSelection.levelLockedPanel") && Shown("LevelSelection.storePanel"));
        Run("click LevelSelection.toggleLockPanel false", "click LevelSelection.toggleStorePanel false");
        Assert.False(Shown("LevelSelection.levelLockedPanel") || Shown("LevelSelection.storePanel"));
        Run("click LevelSelection.toMainMenu", "wait 0.02");
        Assert.Equal("MainMenu", PlayerLoop.sceneName);
        Open(1);
        // The back key leads to vehicle selection, not to the main menu.
        Run("key escape", "wait 0.04");
        Assert.Equal("VehicleSelection", PlayerLoop.sceneName);
    }
}
