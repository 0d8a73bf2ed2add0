using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game as the example host does: the host's scene builder and typed lines, frames run
/// by the engine stand-in's player loop. What the scripts and stand-ins print is kept.
/// </summary>
public abstract class Play
{
    readonly StringWriter printed = new StringWriter();

    protected Play()
    {
        Console.SetOut(printed);
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1;
        GameConstants.activeLevel = 1;
        GameConstants.activeCharacter = 1;
        GameConstants.rateUsCount = 0;
        GameConstants.offsetUpCheck = GameConstants.offsetDownCheck = 0;
        GameConstants.policyPanelOn = GameConstants.entryCheck = false;
        Host.Start();
    }

    /// <summary>Runs the typed lines and returns all that was printed so far.</summary>
    protected string Run(params string[] lines)
    {
        foreach (var line in lines) Host.Run(line);
        return printed.ToString();
    }

    /// <summary>From the main menu through level selection into level n, with n unlocked.</summary>
    protected void Level(int n)
    {
        PlayerPrefs.SetInt("unlockedLevels", n);
        Host.Start();
        Run("click MainMenu.toLevelSelection", "wait 0.02", "click LevelSelection.selectLevel " + n, "click LevelSelection.toGamePlay", "wait 0.02");
    }

    protected static GameObject Get(string name) => PlayerLoop.Objects.FirstOrDefault(o => o.name == name);
    protected static bool Shown(string name) => Get(name).activeInHierarchy;
    protected static string Text(string name) => Get(name).GetComponent<Text>().text;
    protected static float Fill => Get("GamePlayManager.loadingBar").GetComponent<Image>().fillAmount;
    protected static GamePlayManager Gpm => UnityEngine.Object.FindObjectOfType<GamePlayManager>();
}
