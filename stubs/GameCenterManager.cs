// Stand-in for the Game Center plug-in. Its sign-in service is not rebuilt: a sign-in that is asked
// for completes two frames later, through the GameCenterManager object of the main scene, and
// raises playerAuthenticated. Reported achievements are kept, and showing them prints them.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameCenterManager : MonoBehaviour
{
    public static event Action playerAuthenticated;

    public static readonly List<string> ReportedAchievements = new List<string>();

    private static int _signInFrames;

    public static bool IsPlayerAuthenticated { get; private set; }

    public static void Authenticate()
    {
        _signInFrames = 2;
    }

    public static void ReportAchievement(string identifier, float percentComplete)
    {
        ReportedAchievements.Add(identifier);
        Debug.Log("Game Center: reported " + identifier + " at " + percentComplete + "%");
    }

    public static void ShowAchievements()
    {
        Debug.Log("Game Center achievements: " + string.Join(", ", ReportedAchievements));
    }

    /// <summary>
    /// Forgets the player and the reports, as on a fresh device.
    /// </summary>
    public static void SignOut()
    {
        IsPlayerAuthenticated = false;
        _signInFrames = 0;
        ReportedAchievements.Clear();
    }

    private void Update()
    {
        if (_signInFrames == 0 || --_signInFrames > 0)
            return;

        IsPlayerAuthenticated = true;
        if (playerAuthenticated != null)
            playerAuthenticated();
    }
}
