/*
 * Drives the game through the Play helpers to check that achievements are saved in PlayerPrefs,
 * reported to GameCenterManager and shown one popup at a time. It also covers Android, a late Game
 * Center sign-in with resync, and the store links. Each test sets up a fresh or saved device, runs
 * host commands, then checks popups, saved keys, reported ids and printed output.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Achievements, Game Center and buying the full version.
/// </summary>
public class OnlineTests
{
    private static string PopupTitle()
    {
        GameObject title = GameObject.Find("Title");
        // Returns null when no Title object exists, so tests use it to check that no popup is on
        // screen.
        return title == null ? null : title.GetComponent<TextMesh>().text;
    }

    [Fact]
    public void AchievementsAreSavedOnceReportedAndShownOneAfterAnother()
    {
        Play.Start();
        Play.Level(1);
        Play.Win();
        Assert.Equal("Bomb Saver", PopupTitle());
        Assert.True(PlayerPrefs.HasKey("LessBombs_Lite") && PlayerPrefs.HasKey("GotGold_Lite"));
        Assert.Equal(new[] { "LessBombs_Lite", "GotGold_Lite" }, GameCenterManager.ReportedAchievements);

        // The waits bracket the popups: at 2300 ms the first still shows, by 2600 ms the second
        // has replaced it, and 2500 ms later both are gone.
        Play.Run("wait 2300");
        Assert.Equal("Bomb Saver", PopupTitle());
        Play.Run("wait 300");
        Assert.Equal("Taste of Gold", PopupTitle());
        Play.Run("wait 2500");
        Assert.Null(PopupTitle());

        // Winning again must add no popup and keep the report count at two, so achievements
        // already saved are not reported or shown again.
        Play.Run("click Retry");
        Play.Win();
        Assert.Null(PopupTitle());
        Assert.Equal(2, GameCenterManager.ReportedAchievements.Count);
    }

    [Fact]
    public void AndroidRecordsAndShowsNoAchievements()
    {
        Play.Start(RuntimePlatform.Android);
        Play.Level(1);
        Play.Win();
        Assert.Null(PopupTitle());
        Assert.False(PlayerPrefs.HasKey("GotGold_Lite"));
        Assert.False(GameCenterManager.IsPlayerAuthenticated);
    }

    [Fact]
    public void TempleAchievementKeysCarryTheBlock()
    {
        Play.SaveProgress(9, AchievmentState.Gold);
        Play.Restart();
        Play.Level(9);
        Play.Run("click Retry");
        Play.Win();
        Assert.True(PlayerPrefs.HasKey("AreaComplete_0_Lite"));
        Assert.False(PlayerPrefs.HasKey("TempleGold_0_Lite"));
        Assert.False(PlayerPrefs.HasKey("AreaComplete_Lite"));
        Assert.Contains("AreaComplete_0_Lite", GameCenterManager.ReportedAchievements);
    }

    [Fact]
    public void GameCenterSignsInOnALaterFrameResyncsAndShowsTheAchievements()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("GotGold_Lite", 1);
        PlayerPrefs.SetInt("TempleGold_0_Lite", 1);
        // The short wait restarts the game before Game Center has signed in, so the resync after
        // sign-in can be seen.
        Play.Restart(wait: 20);
        Assert.False(GameCenterManager.IsPlayerAuthenticated);
        Assert.False(Game.GCAvailable);

        Play.Run("wait 1000");
        Assert.True(Game.GCAvailable);
        Assert.Equal(new[] { "GotGold_Lite", "TempleGold_0_Lite" }, GameCenterManager.ReportedAchievements);
        Assert.True(Play.Shown("GameCenter"));
        // Clears the printed output so the next check sees only what the click printed.
        Play.Said();
        Play.Run("click GameCenter");
        Assert.Contains("Game Center achievements: GotGold_Lite, TempleGold_0_Lite", Play.Said());
    }

    [Fact]
    public void TheMainMenuCornerAndTheBottomOfBuyNowOpenTheStore()
    {
        Play.SaveProgress(9, AchievmentState.Silver);
        Play.Restart();
        // A press near the main menu's top corner opens the store while the main menu stays on
        // top.
        Play.Run("press 780 20", "release");
        Assert.Contains("OpenURL " + Scenes.StoreAddress, Play.Said());
        Assert.IsType<MainMenu>(Play.Top);

        Play.Level(9);
        Play.Win();
        Play.Run("click Next", "press 400 20", "release");
        Assert.Contains("OpenURL " + Scenes.StoreAddress, Play.Said());
        Assert.IsType<BuyNow>(Play.Top);
    }
}
