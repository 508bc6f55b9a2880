/*
 * Drives a level through Play's scripted input (press, drag, release, wait, click, key, hit,
 * trigger) and reads the result back from Scene, the top screen, PlayerPrefs and the sound lines
 * returned by Play.Said. Each test begins with Play.Start or with SaveProgress followed by
 * Restart, and loads a level with Play.Level before acting. Bodies, particle emitters and the
 * screen stack are read through the small helpers Body, Explosions and TopScreens.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: bombs, winning, retrying, idols, the in-game menu and moving blocks.
/// </summary>
public class PlayTests
{
    /// <summary>
    /// Looks up a scene object by name and returns its rigidbody, so tests can read its velocity
    /// and kinematic flag.
    /// </summary>
    private static Rigidbody Body(string name)
    {
        return GameObject.Find(name).rigidbody;
    }

    /// <summary>
    /// Counts the ParticleEmitter objects in the scene, which the tests treat as the number of
    /// explosions so far.
    /// </summary>
    private static int Explosions()
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(ParticleEmitter)).Length;
    }

    [Fact]
    public void TrayBombsArePlacedAndDraggedWithinThePlayAreaAndTheWorldFreezes()
    {
        Play.Start();
        Play.Level(1);
        // Before any bomb is placed, the PowerBall is held: not Free and kinematic.
        Assert.True(!Scene.PowerBall.Free && Body("PowerBall").isKinematic);
        GameObject go = GameObject.Find("Bomb");
        Bomb bomb = Scene.Bombs[0];

        Play.Run("press " + Play.At(go), "drag 600 300", "wait 600");
        Assert.True(bomb.IsPlaced);
        // The bomb sits 1.5 world units above the point under the finger, within 0.1.
        Assert.True(Vector3.Distance(Scene.ScreenToWorld(new Vector3(600, 300, 0)) + Vector3.up * 1.5f, bomb.Position) < 0.1f);
        Assert.True(Body("PowerBall").isKinematic);

        Play.Run("drag 800 480", "wait 600");
        Vector3 corner = Scene.ScreenToWorld(new Vector3(800, 480, 0));
        // Dragging to the 800 by 480 corner clamps the bomb to 90% of the corner's x and 94% of
        // its y, plus 0.01 of slack; with a corner x of 10, the bomb stays at or below 9.01.
        Assert.True(bomb.Position.x <= corner.x * 0.9f + 0.01f && bomb.Position.y <= corner.y * 0.94f + 0.01f);

        Rect hud = HUD.OptionBounds;
        // The drag aims at the centre of the option buttons, but the bomb must stay more than half
        // their width away from it on screen.
        Play.Run("drag " + (hud.x + hud.width / 2) + " " + (hud.y + hud.height / 2), "wait 600");
        Vector3 screen = Camera.mainCamera.WorldToScreenPoint(bomb.Position);
        Assert.True(Vector2.Distance(screen, new Vector2(hud.x + hud.width / 2, hud.y + hud.height / 2)) > hud.width / 2);
        // Said is read once and ignored here, so the read after the release can be checked for the
        // drop sound.
        Play.Said();
        Play.Run("release");
        Assert.Contains("play DropBomb", Play.Said());

        Play.Run("press " + Play.At(go), "drag 500 200", "wait 600", "release");
        Assert.True(Vector3.Distance(Scene.ScreenToWorld(new Vector3(500, 200, 0)), bomb.Position) < 1.6f);
        // Precision 0 rounds the bomb's screen x, so it must lie within half a pixel of 500: the
        // 1.5 lift moves the bomb only vertically.
        Assert.Equal(500, Camera.mainCamera.WorldToScreenPoint(bomb.Position).x, 0);
    }

    [Fact]
    public void DetonateSetsOffEachKindOfBomb()
    {
        Play.Start();
        Play.Level(1);
        Play.Place("Bomb", -3, 6.5f);
        Play.Place("DirBomb", -5, 5);
        Play.Place("TimeBomb", 4, 6);
        Play.Place("ImpactBomb", -6, 2);
        // Before detonation, a hit between the blocks plays no Stone2 sound; the same hit after
        // detonation plays it.
        Play.Run("hit Block1 Block2 5");
        Assert.DoesNotContain("Stone2", Play.Said());

        Play.Run("click Detonate");
        Assert.True(Scene.HasDetonated);
        // Only the time bomb and the impact bomb stay in the scene after Detonate.
        Assert.False(Play.Shown("Bomb") || Play.Shown("DirBomb") || Play.Shown("FixedBomb"));
        // The bomb above the ball pushes it down; the directional bomb to its left pushes it right.
        Vector3 ball = Body("PowerBall").velocity;
        Assert.True(ball.y < -5 && ball.x > 4);
        // The six emitters checked at the end are two more than here, counted after the time bomb
        // and the impact bomb have gone off.
        Assert.Equal(4, Explosions());

        // The time bomb counts from 3 at once, to 2 after 1.1 s, then to 1 a second later while
        // the bomb is still there, and it is gone after another second.
        Assert.True(Play.Shown("3"));
        Play.Run("wait 1100");
        Assert.True(Play.Shown("2") && !Play.Shown("3"));
        Play.Run("wait 1000");
        Assert.True(Play.Shown("1") && Play.Shown("TimeBomb"));
        Play.Run("wait 1000");
        Assert.False(Play.Shown("TimeBomb"));

        Assert.True(Play.Shown("ImpactBomb"));
        // The impact bomb goes off when it touches Block1 and throws the block at 13 to 15 units
        // per second.
        Play.Run("trigger ImpactBomb Block1");
        Assert.False(Play.Shown("ImpactBomb"));
        Assert.InRange(Body("Block1").velocity.magnitude, 13, 15);

        Play.Said();
        Play.Run("hit Block1 Block2 5", "click Detonate");
        Assert.Contains("play Stone2", Play.Said());
        Assert.Equal(6, Explosions());
    }

    [Fact]
    public void WinningCountsDownSavesTheMedalAndNextLoadsTheNextLevel()
    {
        Play.Start();
        Play.Level(1);
        // After the ball reaches the PowerZone, the countdown appears within 500 ms, Count1 plays
        // 2 s later with Next still hidden, and 600 ms after that the win lands.
        Play.Run("hit PowerBall PowerZone", "wait 500");
        Assert.True(Play.Shown("Count(Clone)"));
        Assert.Contains("play Count3", Play.Said());
        Play.Run("wait 2000");
        Assert.Contains("play Count1", Play.Said());
        Assert.False(Play.Shown("Next"));

        Play.Run("wait 600");
        Assert.Contains("play LargeExplosion", Play.Said());
        Assert.True(Scene.Winning);
        // A win records gold for level 1 and unlocks level 2 as Incomplete.
        Assert.Equal(AchievmentState.Gold, LevelSelect.State(1));
        Assert.Equal(AchievmentState.Incomplete, LevelSelect.State(2));
        Assert.True(Play.Shown("Next"));

        // Next loads level 2 with a Tute screen on top showing its DirBomb child, and clicking the
        // Tute returns to play with Next hidden again.
        Play.Run("click Next");
        Assert.Equal(2, Scene.Level);
        Assert.IsType<Tute>(Play.Top);
        Assert.True(Game.Find("Tute").transform.FindChild("DirBomb").gameObject.active);
        Play.Run("click Tute");
        Assert.IsType<InGame>(Play.Top);
        Assert.False(Play.Shown("Next"));
    }

    [Fact]
    public void RetryReloadsTheLevelAndRestoresTheBombs()
    {
        Play.Start();
        Play.Level(1);
        Play.Place("Bomb", -3, 6.5f);
        Vector3 placed = Scene.Bombs[0].Position;
        // Retry after a detonation counts a second attempt and puts the first bomb back where it
        // was, within 0.01, while the second stays in the tray.
        Play.Run("click Detonate", "click Retry", "wait 1000");
        Assert.Equal(2, Scene.Attempts);
        Assert.False(Scene.HasDetonated);
        Assert.True(Scene.Bombs[0].IsPlaced);
        Assert.True(Vector3.Distance(placed, Scene.Bombs[0].Position) < 0.01f);
        Assert.False(Scene.Bombs[1].IsPlaced);
    }

    [Fact]
    public void ABrokenIdolsSpiritSetsOffTheBombsAndRestartsTheLevel()
    {
        Play.Start();
        Play.Level(1);
        // A broken idol plays Spirit at once; the SpiritBang shows only after 1.4 s, and with it
        // the bombs detonate and Block1 starts moving.
        Play.Run("hit Idol Block1 5");
        Assert.True(Scene.Idols[0].Broken);
        Assert.Contains("play Spirit", Play.Said());
        Assert.False(Play.Shown("SpiritBang"));

        Play.Run("wait 1400");
        Assert.True(Play.Shown("SpiritBang"));
        Assert.True(Scene.HasDetonated);
        Assert.True(Body("Block1").velocity.magnitude > 0);

        // Another 2.5 s later the level has reloaded: two attempts, and the idol is whole again.
        Play.Run("wait 2500");
        Assert.Equal(2, Scene.Attempts);
        Assert.False(Scene.Idols[0].Broken);
    }

    [Fact]
    public void IdolsEarnFreeFallFreeSpiritedAndWinningSpirit()
    {
        Play.SaveProgress(2, AchievmentState.Gold);
        // IdolBreaks starts at 49, so the single idol broken below is the fiftieth, after which
        // the IdolBreaks_Lite key is expected.
        PlayerPrefs.SetInt("IdolBreaks", 49);
        Play.Restart();
        Play.Level(2);
        Play.Run("wait 100");
        // FreeFall_Lite is expected 100 ms after level 2 loads, before any input.
        Assert.True(PlayerPrefs.HasKey("FreeFall_Lite"));

        Play.Run("hit PowerBall PowerZone", "wait 500", "hit Idol Block1 5");
        Assert.True(PlayerPrefs.HasKey("IdolBreaks_Lite"));
        Play.Run("wait 2600");
        Assert.True(Scene.Winning);
        Assert.True(PlayerPrefs.HasKey("WinningSpirit_Lite"));
        Play.Run("wait 1000");
        // Once the level is won, the broken idol does not reload it, so the attempt count stays at
        // 1.
        Assert.Equal(1, Scene.Attempts);
    }

    [Fact]
    public void TheInGameMenuResumesTeachesOpensOptionsAndLeaves()
    {
        Play.Start();
        Play.Level(1);
        Play.Run("click Menu");
        Assert.IsType<InGameMenu>(Play.Top);
        Play.Run("click Resume");
        Assert.IsType<InGame>(Play.Top);
        // The Menu key opens the in-game menu and M closes it again, leaving play on top.
        Play.Run("key Menu", "key M");
        Assert.IsType<InGame>(Play.Top);

        Play.Run("key M", "click Tutorial");
        Assert.IsType<HowToPlay>(Play.Top);
        Play.Run("key Escape", "click Options");
        Assert.IsType<OptionsMenu>(Play.Top);
        // Opened from inside a level, the options show neither the splash nor the black backing,
        // unlike from the main menu.
        Assert.False(Play.Shown("Splash") || Play.Shown("BlackBacking"));
        Play.Run("key Escape", "click LevelSelect");
        Assert.IsType<LevelSelect>(Play.Top);
        // Leaving for the level select unloads the level: LevelRoot is null and the PowerBall is
        // gone.
        Assert.True(Scene.LevelRoot == null);
        Assert.False(Play.Shown("PowerBall"));
    }

    [Fact]
    public void MovingBlocksSwingBackAndForth()
    {
        Play.Start();
        Play.Level(1);
        Transform slider = GameObject.Find("Slider").transform;
        // Both bounds start at the starting x, so the range also covers the first position.
        float min = slider.position.x, max = min;
        // Fifty samples 100 ms apart cover five seconds of motion; the slider must peak between
        // 1.4 and 1.6 and go below -1.4.
        for (int i = 0; i < 50; i++)
        {
            Play.Run("wait 100");
            min = Math.Min(min, slider.position.x);
            max = Math.Max(max, slider.position.x);
        }
        Assert.True(max > 1.4f && max < 1.6f);
        Assert.True(min < -1.4f);
    }

    [Fact]
    public void TheLevelTestPlaysTheLevelInTheSceneAndRecordsNothing()
    {
        Play.Start(levelTest: true);
        Play.Level(1);
        // In level-test mode the level already in the scene is used, so no Level1 prefab copy
        // appears.
        Assert.Equal("LevelRoot", Scene.LevelRoot.name);
        Assert.False(Play.Shown("Level1(Clone)"));
        Play.Win();
        Assert.True(Scene.Winning);
        // Winning in this mode saves nothing: level 1 stays Incomplete, level 2 Locked, and no
        // GotGold_Lite key is set.
        Assert.Equal(AchievmentState.Incomplete, LevelSelect.State(1));
        Assert.Equal(AchievmentState.Locked, LevelSelect.State(2));
        Assert.False(PlayerPrefs.HasKey("GotGold_Lite"));
    }

    [Fact]
    public void BombsTakeTheirTraySlotsLeftToRightAndTapsFillTheLeftmost()
    {
        Play.Start();
        Play.Level(1);
        Bomb[] bombs = Scene.Bombs;
        Assert.Equal(new[] { "Bomb", "TimeBomb", "DirBomb", "ImpactBomb" },
                     Array.ConvertAll(bombs, b => b.GetType().Name));
        for (int i = 0; i < bombs.Length; i++)
        {
            // Each bomb's Placement equals its index, and the slots run left to right in world x.
            Assert.Equal(i, bombs[i].Placement);
            Assert.True(i == 0 || bombs[i].Position.x > bombs[i - 1].Position.x);
        }
        Assert.Equal(5, Scene.TotalBombs);
        Assert.Equal(4, Scene.TotalOwnedBombs);

        // A tap in the buttons' corner places nothing; elsewhere, even beside it, it fills the leftmost slot.
        Controls.AttemptSetBomb(new Vector3(50, 50, 0));
        // The tap at 50, 50 lies in the buttons' corner; the taps at 400, 50 and 500, 300 fill
        // slots 0 and 1 in turn.
        Assert.Equal(0, Scene.BombsPlaced);
        Controls.AttemptSetBomb(new Vector3(400, 50, 0));
        Controls.AttemptSetBomb(new Vector3(500, 300, 0));
        Assert.True(bombs[0].IsPlaced && bombs[1].IsPlaced && !bombs[2].IsPlaced);

        Play.Run("click Detonate");
        // After Detonate, a tap places nothing more, and the count stays at 2.
        Controls.AttemptSetBomb(new Vector3(600, 300, 0));
        Assert.False(bombs[2].IsPlaced);
        Assert.Equal(2, Scene.BombsPlaced);
    }

    [Fact]
    public void BombPositionsComeBackOnlyOnAReloadOfTheSameLevel()
    {
        Play.SaveProgress(2, AchievmentState.Gold);
        Play.Restart();
        Play.Level(1);
        Play.Place("Bomb", -3, 6.5f);
        Play.Run("click Detonate");
        // Placed bombs come back on a retry only when the same level is reloaded: after switching
        // to level 2, the retry starts with no bombs placed.
        Play.Replay(2);
        Play.Run("click Retry");
        Assert.Equal(2, Scene.Level);
        Assert.Equal(0, Scene.BombsPlaced);
        Assert.False(Scene.Bombs[0].IsPlaced);
    }

    [Fact]
    public void AttemptsCountEachLoadOfTheSameLevelAndStartAgainOnAnother()
    {
        Play.SaveProgress(2, AchievmentState.Gold);
        Play.Restart();
        Play.Level(1);
        Assert.Equal(1, Scene.Attempts);
        Play.Run("click Retry");
        Assert.Equal(2, Scene.Attempts);
        // Replaying the same level counts as another attempt (3), while replaying another level,
        // or going on with Next, starts again at 1.
        Play.Replay(1);
        Assert.Equal(3, Scene.Attempts);
        Play.Replay(2);
        Assert.Equal(1, Scene.Attempts);
        Play.Win();
        Play.Run("click Next");
        Assert.Equal(3, Scene.Level);
        Assert.Equal(1, Scene.Attempts);
    }

    [Fact]
    public void EachCheckShowsOneNewBombTutorialThenTheIdolAndBouncyBallOnes()
    {
        Play.Start();
        Play.Run("click NewGame", "click LevelIcon(Clone) 1");
        // Starting level 1 from a new game stacks HowToPlay over the TimeBomb Tute over play, and
        // each Escape closes the top one.
        Assert.Equal(new[] { "HowToPlay", "Tute", "InGame" }, TopScreens(3));
        Play.Run("key Escape");
        Assert.True(Game.Find("Tute").transform.FindChild("TimeBomb").gameObject.active);
        Play.Run("key Escape");

        // Each check pushes one Tute for the next bomb: DirBomb first, then a second one closed
        // without a check, then FixedBomb.
        Scene.CheckForNewBomb();
        Assert.Equal(new[] { "Tute", "InGame" }, TopScreens(2));
        Assert.True(Game.Find("Tute").transform.FindChild("DirBomb").gameObject.active);
        Play.Run("key Escape");
        Scene.CheckForNewBomb();
        Play.Run("key Escape");
        Scene.CheckForNewBomb();
        Assert.True(Game.Find("Tute").transform.FindChild("FixedBomb").gameObject.active);
        Play.Run("key Escape");

        // The fourth check stacks two Tutes, BouncyBall over Idol, and the fifth shows nothing
        // more.
        Scene.CheckForNewBomb();
        Assert.Equal(new[] { "Tute", "Tute", "InGame" }, TopScreens(3));
        Assert.True(Game.Find("Tute").transform.FindChild("BouncyBall").gameObject.active);
        Play.Run("key Escape");
        Assert.True(Game.Find("Tute").transform.FindChild("Idol").gameObject.active);
        Play.Run("key Escape");
        Scene.CheckForNewBomb();
        Assert.IsType<InGame>(Play.Top);
    }

    [Fact]
    public void NextAfterTheLastLevelOrWithEveryLevelCompleteShowsBuyNow()
    {
        Play.SaveProgress(9, AchievmentState.Silver);
        Play.Restart();
        Play.Level(9);
        Play.Win();
        Play.Run("click Next");
        // With every level only Silver, Next after level 9 puts BuyNow over MainMenu over Loading
        // and shows the iPhone art rather than the Android art; a tap goes to the main menu.
        Assert.Equal(new[] { "BuyNow", "MainMenu", "Loading" }, TopScreens(3));
        Assert.True(Play.Shown("iPhone") && !Play.Shown("Android"));
        Play.Run("press 400 300", "release");
        Assert.IsType<MainMenu>(Play.Top);

        Play.Run("wait 300");
        Play.Level(3);
        Play.Win();
        // With progress saved through level 9, Next after level 3 also gives BuyNow rather than
        // level 4.
        Play.Run("click Next");
        Assert.IsType<BuyNow>(Play.Top);
    }

    /// <summary>
    /// Returns the names of the top count screens, with index 0 the top one, as the checks against
    /// Play.Top elsewhere show; GetRange throws if fewer screens exist.
    /// </summary>
    private static string[] TopScreens(int count)
    {
        return Host.ScreenNames().GetRange(0, count).ToArray();
    }
}
