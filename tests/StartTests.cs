using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheSplashThenTheMainMenuWithItsMusic()
    {
        Play.Start();
        Assert.Contains("play MainMusic", Play.Said());
        Assert.IsType<MainMenu>(Play.Top);
        Assert.Equal(2, Game.ScreenStack.Count);
        Assert.True(Play.Shown("NewGame"));
        Assert.False(Play.Shown("LoadingSplash"));
        Assert.Null(Game.Find("LoadingRoot"));
    }
}
