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

    public static void Start(RuntimePlatform platform = RuntimePlatform.IPhonePlayer, bool levelTest = false)
    {
        PlayerPrefs.DeleteAll();
        GameCenterManager.SignOut();
        // A new run of the program starts with the game's static state fresh.
        SetStatic(typeof(AchievementCenter), "_popup", null);
        SetStatic(typeof(AchievementCenter), "_queued", null);
        SetStatic(typeof(AchievementCenter), "_firstUpdate", true);
        typeof(Scene).GetProperty("Level").SetValue(null, 0);
        foreach (FieldInfo field in typeof(Scene).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (typeof(Delegate).IsAssignableFrom(field.FieldType))
                field.SetValue(null, null);
        }

        Console.SetOut(_output = new StringWriter());
        Host.Start(platform, levelTest);
        Run("wait 1000");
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

    private static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);
    }
}
