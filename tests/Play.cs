using System;
using System.IO;
using System.Reflection;
using Bomba.Achievements;
using UnityEngine;
using Xunit;

// The stand-in's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a fresh install through the host's scenes, and runs the host's commands.
/// </summary>
static class Play
{
    private static StringWriter _output;

    public static void Start(RuntimePlatform platform = RuntimePlatform.IPhonePlayer, bool levelTest = false, int wait = 1000)
    {
        PlayerPrefs.DeleteAll();
        Restart(platform, levelTest, wait);
    }

    /// <summary>
    /// Starts the program again on the same device: what PlayerPrefs keeps stays.
    /// </summary>
    public static void Restart(RuntimePlatform platform = RuntimePlatform.IPhonePlayer, bool levelTest = false, int wait = 1000)
    {
        GameCenterManager.SignOut();
        // A new run of the program starts with the game's static state fresh.
        SetStatic(typeof(AchievementCenter), "_popup", null);
        SetStatic(typeof(AchievementCenter), "_queued", null);
        SetStatic(typeof(AchievementCenter), "_firstUpdate", true);
        typeof(Scene).GetProperty("Level").SetValue(null, 0);
        foreach (Type type in new[] { typeof(Scene), typeof(GameCenterManager) })
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
            {
                if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                    field.SetValue(null, null);
            }
        }

        Console.SetOut(_output = new StringWriter());
        Host.Start(platform, levelTest);
        Run("wait " + wait);
    }

    public static void Run(params string[] lines)
    {
        foreach (string line in lines)
            Host.Run(line);
    }

    /// <summary>
    /// What the game printed since the last call.
    /// </summary>
    public static string Said()
    {
        string said = _output.ToString();
        _output.GetStringBuilder().Clear();
        return said;
    }

    public static IScreen Top { get { return Game.ScreenStack.Current; } }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// From the main menu into the given level, past the rules and any tutorial.
    /// </summary>
    public static void Level(int level)
    {
        Run("click NewGame", "click LevelIcon(Clone) " + level);
        while (Top is Tute)
            Run("key Escape");
    }

    /// <summary>
    /// Where the object shows on screen, as the "X Y" of a press or drag.
    /// </summary>
    public static string At(GameObject go)
    {
        Vector3 p = Host.ScreenPosition(go);
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} {1}", p.x, p.y);
    }

    /// <summary>
    /// Picks the named bomb from the tray and drags it until it sits at the world point.
    /// </summary>
    public static void Place(string bomb, float x, float y)
    {
        // A bomb picked from the tray is held 1.5 units above the finger.
        Vector3 s = Camera.mainCamera.WorldToScreenPoint(new Vector3(x, y - 1.5f, 0));
        Run("press " + At(GameObject.Find(bomb)),
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "drag {0} {1}", s.x, s.y), "wait 600", "release");
    }

    /// <summary>
    /// The ball rests on the power zone until the level is won.
    /// </summary>
    public static void Win()
    {
        Run("hit PowerBall PowerZone", "wait 3100");
    }

    /// <summary>
    /// A device on which every level before the given one was won with that medal, every tutorial
    /// was seen, and the rules were read.
    /// </summary>
    public static void SaveProgress(int upTo, AchievmentState medal)
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("SAVED", 1);
        PlayerPrefs.SetInt("RULES", 1);
        foreach (string type in new[] { "TimeBomb", "DirBomb", "ImpactBomb", "FixedBomb", "Idol", "PowerBall" })
            PlayerPrefs.SetInt(type + "Encountered", 1);
        for (int level = 1; level < upTo; level++)
            PlayerPrefs.SetInt("Level" + level, (int)medal);
        PlayerPrefs.SetInt("Level" + upTo, (int)AchievmentState.Incomplete);
    }

    /// <summary>
    /// Leaves the level through the in-game menu and opens the given one.
    /// </summary>
    public static void Replay(int level)
    {
        Run("click Menu", "click LevelSelect", "click LevelIcon(Clone) " + level);
    }

    private static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }
}
