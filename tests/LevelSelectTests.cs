/*
 * Plays the level select through scripted clicks, drags, key presses and waits, and checks the
 * medal rules against saved level states. The first test walks the screens; the others seed
 * progress with SaveProgress or PlayerPrefs, restart, and read the states back through
 * LevelSelect.State.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// The level select and the rules of the level states.
/// </summary>
public class LevelSelectTests
{
    /// <summary>
    /// Only the root of an instantiated copy is renamed with "(Clone)", so this matches whole
    /// icons. They come back in scene order, and the checks on icons[0] expect that to be level
    /// one.
    /// </summary>
    private static List<GameObject> Icons()
    {
        var icons = new List<GameObject>();
        // FindObjectsOfType skips inactive objects, so a hidden icon would not be counted.
        foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
        {
            if (go.name == "LevelIcon(Clone)")
                icons.Add(go);
        }
        return icons;
    }

    [Fact]
    public void LevelSelectShowsNineIconsOpensLevelOneAndSlides()
    {
        Play.Start();
        Play.Run("click NewGame");
        List<GameObject> icons = Icons();
        Assert.Equal(9, icons.Count);
        // After a new game only level one is open; levels two to nine stay locked.
        Assert.Equal(AchievmentState.Incomplete, LevelSelect.State(1));
        for (int level = 2; level <= 9; level++)
            Assert.Equal(AchievmentState.Locked, LevelSelect.State(level));
        Assert.True(icons[0].transform.FindChild("Incomplete").gameObject.active);
        Assert.False(icons[0].transform.FindChild("Locked").gameObject.active);

        GameObject cloud = GameObject.Find("Cloud1");
        float cloudX = cloud.transform.position.x;
        // The cloud starts partly transparent, then moves and becomes fully opaque during the
        // wait.
        Assert.True(cloud.renderer.material.color.a < 1);
        Play.Run("wait 500");
        Assert.NotEqual(cloudX, cloud.transform.position.x);
        Assert.True(cloud.renderer.material.color.a >= 1);

        float home = icons[4].transform.position.x;
        // While held, the dragged icon follows by more than one unit; after release it returns
        // home, to one decimal place.
        Play.Run("press " + Play.At(icons[4]), "drag 700 250", "wait 500");
        Assert.True(icons[4].transform.position.x > home + 1);
        Play.Run("release", "wait 1000");
        Assert.Equal(home, icons[4].transform.position.x, 1);
        Assert.IsType<LevelSelect>(Play.Top);

        // Icon two is locked, so clicking it stays on the level select.
        Play.Run("click LevelIcon(Clone) 2");
        Assert.IsType<LevelSelect>(Play.Top);
        Play.Run("click LevelIcon(Clone) 1");
        Assert.IsType<HowToPlay>(Play.Top);
        Assert.Equal(1, Scene.Level);

        Play.Run("key Escape", "key Escape", "click Menu", "click LevelSelect");
        Assert.IsType<LevelSelect>(Play.Top);
        Play.Run("click BackButton");
        Assert.IsType<MainMenu>(Play.Top);
        // Escape from the level select goes back to the main menu.
        Play.Run("click NewGame", "key Escape");
        Assert.IsType<MainMenu>(Play.Top);
    }

    [Fact]
    public void MedalsGoByAttemptsAndTheBestIsKept()
    {
        // One attempt rates Gold, three Silver and four Bronze.
        Assert.Equal(AchievmentState.Gold, LevelIcon.CalcState(1));
        Assert.Equal(AchievmentState.Silver, LevelIcon.CalcState(3));
        Assert.Equal(AchievmentState.Bronze, LevelIcon.CalcState(4));

        Play.SaveProgress(1, AchievmentState.Gold);
        Play.Restart();
        Play.Level(1);
        Play.Win();
        Assert.Equal(AchievmentState.Gold, LevelSelect.State(1));

        // Reopening the same level keeps counting its attempts.
        Play.Replay(1);
        Play.Run("click Retry", "click Retry");
        // Four attempts would rate Bronze, yet the saved Gold stays, because the better medal is
        // kept.
        Assert.Equal(4, Scene.Attempts);
        Play.Win();
        Assert.Equal(AchievmentState.Gold, LevelSelect.State(1));
    }

    [Fact]
    public void WinningOpensOnlyALockedNextLevel()
    {
        Play.SaveProgress(1, AchievmentState.Gold);
        Play.Restart();
        Play.Level(1);
        Play.Win();
        Assert.Equal(AchievmentState.Incomplete, LevelSelect.State(2));

        // Level two already has a medal, so winning level one must not reset it to Incomplete.
        PlayerPrefs.SetInt("Level2", (int)AchievmentState.Silver);
        Play.Replay(1);
        Play.Win();
        Assert.Equal(AchievmentState.Silver, LevelSelect.State(2));
    }

    [Fact]
    public void StatesAreKeptAndTheFirstLockedLevelOpensWhenNoneIsOpen()
    {
        Play.SaveProgress(3, AchievmentState.Silver);
        PlayerPrefs.SetInt("Level3", (int)AchievmentState.Bronze);
        Play.Restart();
        // With no level left Incomplete, Restart opens the first locked level, four, and leaves
        // five locked.
        Assert.Equal(AchievmentState.Silver, LevelSelect.State(2));
        Assert.Equal(AchievmentState.Bronze, LevelSelect.State(3));
        Assert.Equal(AchievmentState.Incomplete, LevelSelect.State(4));
        Assert.Equal(AchievmentState.Locked, LevelSelect.State(5));
    }
}
