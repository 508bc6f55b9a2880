/// <summary>
/// A thin layer over the Game Center plug-in.
/// </summary>
public static class OnlineSystem
{
    /// <summary>
    /// Asks the plug-in to sign the local player in; it answers through
    /// GameCenterManager.playerAuthenticated.
    /// </summary>
    public static void Initialize()
    {
        GameCenterManager.Authenticate();
    }

    /// <summary>
    /// Reports the key as fully earned; nothing is sent while no player is signed in.
    /// </summary>
    public static void UnlockAchievement(string key)
    {
        if (GameCenterManager.IsPlayerAuthenticated)
            GameCenterManager.ReportAchievement(key, 100.0f);
    }

    public static void ShowAchievements(OnlineService service)
    {
        if (service == OnlineService.GameCenter)
            GameCenterManager.ShowAchievements();
    }
}
