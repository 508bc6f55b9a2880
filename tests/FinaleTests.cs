/*
 * Checks the finale once every level has gold: winning level 9 and pressing Next opens the
 * Finishing screen with its music, its fireworks and the GotAllGold_Lite key. Two taps then lead
 * back to the main menu, and winning level 9 again gives BuyNow instead of a second finale.
 */
using UnityEngine;
using Xunit;

public class FinaleTests
{
    [Fact]
    public void AllGoldShowsTheFinaleOnceThenTheMainMenu()
    {
        Play.SaveProgress(9, AchievmentState.Gold);
        Play.Restart();
        Play.Level(9);
        Play.Win();
        Play.Said();
        Play.Run("click Next");
        Assert.IsType<Finishing>(Play.Top);
        string said = Play.Said();
        Assert.Contains("play FinishMusic", said);
        Assert.Contains("play Fireworks", said);
        Assert.True(PlayerPrefs.HasKey("GotAllGold_Lite"));
        // The Complete title starts at zero width, and the BombaTitle scale is kept here so that
        // the first tap can be seen to enlarge it.
        Assert.Equal(0, GameObject.Find("Complete(Clone)").transform.localScale.x);
        Transform title = GameObject.Find("BombaTitle(Clone)").transform;
        float size = title.localScale.x;

        Play.Run("wait 500", "press 400 240", "release");
        Assert.IsType<Finishing>(Play.Top);
        Assert.True(title.localScale.x > size);

        Play.Run("wait 500", "press 400 240", "release");
        Assert.IsType<MainMenu>(Play.Top);
        Assert.Contains("play MainMusic", Play.Said());
        Assert.False(Play.Shown("BombaTitle(Clone)"));

        Play.Run("wait 300");
        Play.Level(9);
        Play.Win();
        Play.Run("click Next");
        Assert.IsType<BuyNow>(Play.Top);
    }
}
