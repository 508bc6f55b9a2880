/*
 * Checks start-up and the menus: the loading splash giving way to the main menu and its music,
 * moving between the main menu, the level select and the options, quitting, the sound and music
 * switches saved in PlayerPrefs, the credits, and a held press being ignored across a menu change.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Start-up, the main menu, the options and the credits.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartShowsTheSplashThenTheMainMenuWithItsMusic()
    {
        // After only 100 ms of start-up, Loading is still on top; one more second brings the main
        // menu.
        Play.Start(wait: 100);
        Assert.IsType<Loading>(Play.Top);
        Assert.True(Play.Shown("LoadingSplash"));

        Play.Run("wait 1000");
        Assert.Contains("play MainMusic", Play.Said());
        Assert.IsType<MainMenu>(Play.Top);
        // Two screens remain, the main menu over Loading, even though the LoadingRoot object is
        // gone.
        Assert.Equal(2, Game.ScreenStack.Count);
        Assert.True(Play.Shown("NewGame"));
        Assert.False(Play.Shown("LoadingSplash"));
        Assert.Null(Game.Find("LoadingRoot"));
        Assert.NotNull(MainMenu.LevelSelect);
    }

    [Fact]
    public void MainMenuOpensTheLevelSelectAndTheOptionsThrobsAndQuits()
    {
        Play.Start();
        // NewGame's red channel changes within 200 ms, so the button throbs.
        float red = Game.Find("NewGame").guiTexture.color.r;
        Play.Run("wait 200");
        Assert.NotEqual(red, Game.Find("NewGame").guiTexture.color.r);

        Play.Run("click NewGame");
        Assert.IsType<LevelSelect>(Play.Top);
        Play.Run("key Escape", "click Continue");
        Assert.IsType<OptionsMenu>(Play.Top);
        Play.Run("key Escape");
        Assert.IsType<MainMenu>(Play.Top);
        Assert.False(Application.quitRequested);

        // Escape on the main menu requests a quit, while Escape elsewhere steps back one screen.
        Play.Run("key Escape");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void OptionsToggleSoundAndMusicAndShowTheBackdropFromTheMainMenu()
    {
        Play.Start();
        Play.Run("click Continue");
        // Opened from the main menu, the options show the splash and the black backing.
        Assert.True(Play.Shown("Splash") && Play.Shown("BlackBacking"));
        Assert.True(Play.Shown("SoundSpeaker") && !Play.Shown("SoundMuted"));
        Play.Said();

        Play.Run("click Sound");
        Assert.False(Sound.SoundEnabled);
        // Turning sound off stores 0 under SoundEnabled, and the button plays no click sound;
        // turning it back on plays Button again.
        Assert.Equal(0, PlayerPrefs.GetInt("SoundEnabled"));
        Assert.True(Play.Shown("SoundMuted") && !Play.Shown("SoundSpeaker"));
        Assert.DoesNotContain("play Button", Play.Said());
        Play.Run("click Sound");
        Assert.True(Sound.SoundEnabled);
        Assert.Contains("play Button", Play.Said());

        // Turning music off stops MainMusic, and turning it back on restarts it.
        Play.Run("click Music");
        Assert.False(Sound.MusicEnabled);
        Assert.Contains("stop MainMusic", Play.Said());
        Assert.True(Play.Shown("MusicMuted"));
        Play.Run("click Music");
        Assert.True(Sound.MusicEnabled);
        Assert.Contains("play MainMusic", Play.Said());
        Sound.SoundEnabled = true;
        Sound.MusicEnabled = true;
        Assert.True(Sound.SoundEnabled && Sound.MusicEnabled);

        Play.Run("click Credits");
        Assert.IsType<Credits>(Play.Top);
        // The click that closes the credits is still held when the options show again.
        Play.Run("click Credits", "wait 300", "click Back");
        Assert.IsType<MainMenu>(Play.Top);
        // In options opened from the main menu, both the M key and the Menu key go back to the
        // main menu.
        foreach (string key in new[] { "M", "Menu" })
        {
            Play.Run("click Continue", "key " + key);
            Assert.IsType<MainMenu>(Play.Top);
        }
    }

    [Fact]
    public void CreditsGoBackOnAClickOrAKey()
    {
        Play.Start();
        Play.Run("click Continue", "click Credits");
        Assert.IsType<Credits>(Play.Top);
        Play.Run("click Credits");
        Assert.IsType<OptionsMenu>(Play.Top);

        // After 300 ms, reopened credits also close on the Menu key.
        Play.Run("wait 300", "click Credits", "key Menu");
        Assert.IsType<OptionsMenu>(Play.Top);
    }

    [Fact]
    public void APressHeldWhenAMenuOpensIsIgnoredUntilReleased()
    {
        Play.Start();
        // The press at 400, 400 starts in the options and is still held as Escape returns to the
        // main menu, so even the click right after the release leaves the main menu on top.
        Play.Run("click Continue", "press 400 400", "key Escape", "release", "click Continue");
        Assert.IsType<MainMenu>(Play.Top);

        // Only 300 ms later does Continue open the options again.
        Play.Run("wait 300", "click Continue");
        Assert.IsType<OptionsMenu>(Play.Top);
    }
}
