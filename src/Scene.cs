/*
 * Holds the one active level in static members and drives it. LoadScene clears the previous level
 * and instantiates the level prefab, or uses an existing LevelRoot when testing. It then wraps the
 * children of the Dynamic, Moving, Idols and Bombs objects in lists and raises LevelLoaded.
 * Players place bombs through AttemptAddBomb. DetonateBombs fires them once and records their
 * positions, and RestoreBombs places them again after a reload of the same level. Update advances
 * every wrapper and freezes the world shortly after load, and NextLevel picks the screen or level
 * that follows a win.
 */
using System;
using System.Collections.Generic;
using Bomba.Achievements;
using UnityEngine;

public class Scene
{
    #region Constants

    private const float StopTime = 3000.0f;
    /// <summary>
    /// Amount of dt, counted from each load, after which Update freezes the world, provided nothing
    /// has detonated yet.
    /// </summary>
    private const float FreezeTime = 500.0f;

    private const string BombsName = "Bombs";
    private const string MovingTag = "Moving";
    private const string IdolTag = "Idols";
    private const string Blocks = "Dynamic";

    private const string BombPrefabPath = "Prefabs/Bomb";
    private const string FakeShadow = "FakeShadow";
    private const string FinishedKey = "FinishedKey";
    private const string AllGoldKey = "AllGoldKey";

    #endregion

    #region Members

    /// <summary>
    /// Positions of the owned bombs at the last detonation, indexed like the sorted _bombs, with
    /// Vector3.zero marking a bomb that was not placed. The list is kept across reloads of the same
    /// level so RestoreBombs can use it, and cleared when a different level loads.
    /// </summary>
    private static List<Vector3> _bombPositions;

    private static GameObjectList _blocks;
    private static PowerBall _powerBall;

    private static float _stopTimer;
    private static float _freezeTimer;

    private static UnityObjectList<Bomb> _bombs;
    private static UnityObjectList<FixedBomb> _fixedBombs;
    private static UnityObjectList<MovingBlock> _moving;
    private static bool _encounteredIdol;

    #endregion

    #region Properties

    public static event EmptyHandler WinningStarted;

    public static event EmptyHandler LevelLoaded;
    public static event EmptyHandler LevelUnloaded;

    public static event EmptyHandler BombPlaced;
    public static event EmptyHandler Detonated;

    public static PowerBall PowerBall { get { return _powerBall; } }
    public static int TotalBombs { get; private set; }
    /// <summary>
    /// Counts only owned bombs, whereas TotalBombs counts every child of Bombs, fixed ones
    /// included.
    /// </summary>
    public static int TotalOwnedBombs { get { return _bombs.Count; } }
    public static int Level { get; private set; }
    public static bool Winning { get; private set; }
    public static bool Frozen { get; set; }
    public static int BombsPlaced { get; private set; }
    public static int Attempts { get; private set; }
    public static bool HasDetonated { get; private set; }
    /// <summary>
    /// Builds a new array on each call.
    /// </summary>
    public static Bomb[] Bombs { get { return _bombs.ToArray(); } }
    public static UnityObjectList<Idol> Idols { get; private set; }
    public static GameObject LevelRoot { get; private set; }

    #endregion

    #region constructors

    /// <summary>
    /// Replaces every static list, then loads the level. Level is 0 before the first load, so the
    /// first Scene always resets Attempts, and LoadScene raises it to 1.
    /// </summary>
    public Scene(int level)
    {
        _blocks = new GameObjectList();

        _bombs = new UnityObjectList<Bomb>();
        _fixedBombs = new UnityObjectList<FixedBomb>();
        _moving = new UnityObjectList<MovingBlock>();
        Idols = new UnityObjectList<Idol>();
        _bombPositions = new List<Vector3>();

        if (Level != level)
        {
            Attempts = 0;
        }

        //Initialize
        BombEncountered(typeof(Bomb));

        //Load scene objects
        LoadScene(level);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Returns whether the PlayerPrefs key "&lt;type name&gt;Encountered" already existed, and sets
    /// it either way, so only the first call for a type ever returns false. The constructor calls
    /// it for the plain Bomb, so CheckForNewBomb never shows a tutorial for that type.
    /// </summary>
    private static bool BombEncountered(Type bombType)
    {
        string key = bombType.Name + "Encountered";
        bool encountered = PlayerPrefs.HasKey(key);
        PlayerPrefs.SetInt(key, 1);
        return encountered;
    }

    /// <summary>
    /// Reloading counts as another attempt and keeps the recorded bomb positions, because the level
    /// number does not change.
    /// </summary>
    public static void Reset()
    {
        LoadScene(Level);
    }

    /// <summary>
    /// Level numbers above LevelCount are clamped to it. The prefab name comes from
    /// LevelOrder.Order[level - 1], so level 3 loads "Levels/Level" plus Order[2].
    /// </summary>
    public static void LoadScene(int level)
    {
        if (level > LevelSelect.LevelCount)
            level = LevelSelect.LevelCount;

        ClearAssets();
        BombsPlaced = 0;
        _stopTimer = 0;
        _freezeTimer = 0;
        HasDetonated = false;
        Winning = false;
        Frozen = false;
        Attempts++;
        // Level still holds the previous level here, so Clear destroys the old root. When Level is
        // still 0, Clear returns early.
        Clear();

        // Positions are cleared only when switching levels, so a retry of the same level can
        // restore them.
        if (Level != level)
        {
            _bombPositions.Clear();
        }
        Level = level;


        if (LevelUnloaded != null)
            LevelUnloaded();

        if (!Game.LevelTest)
        {
            Debug.Log("LoadScene " + level + " " + LevelOrder.Order[level - 1] + " 'Levels/Level" + LevelOrder.Order[level - 1] + "'");
            UnityEngine.Object prefab = Resources.Load("Levels/Level" + LevelOrder.Order[level - 1]);
            Debug.Log(prefab);
            LevelRoot = (GameObject)GameObject.Instantiate(prefab);
        }
        else
        {
            LevelRoot = GameObject.Find("LevelRoot");
        }

        _powerBall = new PowerBall();
        // The ball's Detonated event is what starts the win.
        _powerBall.Detonated += StartWinning;

        //Dynamic
        GameObject sceneBlocks = GameObject.Find(Blocks);
        // The Dynamic object must exist, since its transform is read without a null check; Moving
        // and Idols are optional. Each block gets a hit sound on collisions.
        foreach (Transform block in sceneBlocks.transform)
        {
            _blocks.Add(block.gameObject);
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnCollisionEnter, HitSound, block.gameObject);
        }

        //Moving - move
        GameObject sceneMoving = GameObject.Find(MovingTag);
        if (sceneMoving != null)
        {


            foreach (Transform movingBlock in sceneMoving.transform)
            {
                _moving.Add(new MovingBlock(movingBlock.gameObject));
            }
        }

        //Idols
        GameObject sceneIdols = GameObject.Find(IdolTag);
        if (sceneIdols != null)
        {
            foreach (Transform idol in sceneIdols.transform)
            {
                Idols.Add(new Idol(idol.gameObject));
            }
        }

        //Bombs
        GameObject sceneBombs = GameObject.Find(BombsName);
        // Removes any translation of the Bombs parent before the bomb positions are read and
        // sorted.
        sceneBombs.transform.position = Vector3.zero;

        TotalBombs = sceneBombs.transform.childCount;

        foreach (Transform t in sceneBombs.transform)
        {
            Bomb bomb;
            // The child's name picks the wrapper type, and any other name throws. Fixed bombs go
            // to their own list, so they are not numbered, sorted, restored or counted in
            // TotalOwnedBombs.
            switch (t.name)
            {
                case "Bomb": bomb = new Bomb(t.gameObject); break;
                case "TimeBomb": bomb = new TimeBomb(t.gameObject); break;
                case "DirBomb": bomb = new DirBomb(t.gameObject); break;
                case "FixedBomb": bomb = new FixedBomb(t.gameObject); break;
                case "ImpactBomb": bomb = new ImpactBomb(t.gameObject); break;
                default: throw new NotSupportedException(t.name);
            }

            if (bomb is FixedBomb == false)
            {
                _bombs.Add(bomb);
            }
            else
            {
                _fixedBombs.Add(bomb as FixedBomb);
            }
        }

        // Position order = left to right
        _bombs.Sort(delegate(Bomb b1, Bomb b2) { return (int)((b1.Position.x * 100.0f) - (b2.Position.x * 100.0f)); });

        for (int i = 0; i < _bombs.Count; i++)
        {
            // Each bomb receives its index in this left-to-right order.
            _bombs[i].SetPlacement(i, true);
        }

        if (LevelLoaded != null)
            LevelLoaded();
    }

    /// <summary>
    /// Pushes a tutorial for the first owned bomb type not seen before and stops there. A fixed
    /// bomb is checked only after the owned bombs, and only if an object named FixedBomb exists.
    /// The idol and bouncy-ball branches do not return, so both tutorials are pushed when both are
    /// new.
    /// </summary>
    public static void CheckForNewBomb()
    {
        foreach (Bomb bomb in _bombs)
        {
            Type type = bomb.GetType();
            if (BombEncountered(type) == false)
            {
                Game.ScreenStack.Next(new Tute(type));
                return;
            }
        }
        if (GameObject.Find("FixedBomb"))
        {
            Type type = typeof(FixedBomb);
            if (BombEncountered(type) == false)
            {
                Game.ScreenStack.Next(new Tute(type));
                return;
            }
        }
        if (Idols.Count > 0)
        {
            if (BombEncountered(typeof(Idol)) == false)
            {
                Game.ScreenStack.Next(new Tute(Tute.TuteType.Idol));
            }
        }
        if (PowerBall.IsBouncy)
        {
            if (BombEncountered(typeof(PowerBall)) == false)
            {
                Game.ScreenStack.Next(new Tute(Tute.TuteType.BouncyBall));
            }
        }
    }

    /// <summary>
    /// Plays "Stone2" only after detonation and only when the impact force magnitude exceeds 2.5,
    /// so collisions while bombs are being placed stay silent. args must be CollisionArgs.
    /// </summary>
    private static void HitSound(GameObject trigger, EUnityEvent eUnityEvent, EventArgs args)
    {
        CollisionArgs col = args as CollisionArgs;
        if (col.CollisionInfo.impactForceSum.magnitude > 2.5f)
        {
            if (HasDetonated)
            {
                Sound.PlaySound("Stone2", null);
            }
        }
    }

    /// <summary>
    /// Records the completion with the current attempt count, except in level tests, then raises
    /// WinningStarted.
    /// </summary>
    private static void StartWinning(PowerBall goalblock)
    {
        Winning = true;
        if (!Game.LevelTest)
        {
            LevelSelect.Completed(Attempts);
        }

        if (WinningStarted != null)
        {
            WinningStarted();
        }
    }

    /// <summary>
    /// After the finale check, the method pops two screens and shows BuyNow when every level is
    /// complete or this was the last level. Otherwise it asks LevelSelect for the next level, and
    /// when that returns -1 it only pops one screen.
    /// </summary>
    public static void NextLevel()
    {
        // All levels gold means all levels complete, so the finale is checked first.
        bool firsttime = LevelSelect.AllLevelsGold && PlayerPrefs.HasKey(AllGoldKey) == false;
        if (firsttime)
        {
            // Setting the key makes the finale happen once, however often every level is gold
            // afterwards.
            PlayerPrefs.SetInt(AllGoldKey, 1);
            AchievementCenter.Completed(new GotAllGold());
            Game.ScreenStack.Next(new Finishing());
            return;
        }

        if (LevelSelect.AllLevelsComplete)
        {
            Game.ScreenStack.Back();
            Game.ScreenStack.Back();
            Game.ScreenStack.Next(new BuyNow());
            return;
        }

        if (Level == LevelSelect.LevelCount)
        {
            Game.ScreenStack.Back();
            Game.ScreenStack.Back();
            Game.ScreenStack.Next(new BuyNow());
            return;
        }

        // Check for a lower level
        int next = LevelSelect.GetNextLevel();
        if (next == -1)
        {
            Game.ScreenStack.Back();
            return;
        }

        // Starting at beginning, so reset attempts
        Attempts = 0;
        // LoadScene raises Attempts, so the next level starts at 1.
        LoadScene(next);

        // Second area
        LevelSelect.CheckArea(Level);

        // Show a message if it's a new bomb (will change level from underneath)
        CheckForNewBomb();
    }

    public static void Clear()
    {
        // Before any level has loaded, Level is 0 and there is nothing to destroy.
        if (Level < 1) return;

        // In level tests the root belongs to the open scene and is kept, but the wrappers are
        // cleared in both modes.
        if (!Game.LevelTest)
        {
            GameObject.DestroyImmediate(LevelRoot);
        }

        ClearAssets();
    }

    public static void DynamicToggle(bool freeze)
    {
        _powerBall.DynamicToggle(freeze);
    }

    #endregion

    #region scene logic

    public static Vector3 ScreenToWorld(Vector3 screenPos)
    {
        // Z position is distance between worldpoint and gui cam
        screenPos.z = -Camera.mainCamera.transform.position.z;

        // With the camera at z = -10, the distance is 10, which reaches the z = 0 plane when the
        // camera faces +z. The next line forces z to 0 in any case.
        Vector3 touchPoint = Camera.mainCamera.ScreenToWorldPoint(screenPos);
        touchPoint.z = 0;
        return touchPoint;
    }

    public bool AttemptAddBomb(Vector3 position)
    {
        // Where is there space left?
        foreach (Bomb bomb in Bombs)
        {
            if (bomb.IsPlaced == false)
            {
                // Uses the first unplaced bomb in left-to-right order, and returns false when
                // every owned bomb is placed.
                return AttemptAddBomb(position, bomb);
            }
        }

        return false;
    }

    public bool AttemptAddBomb(Vector3 position, Bomb bomb)
    {
        // Once the bombs have gone off, no more can be placed in this load.
        if (HasDetonated)
        {
            return false;
        }

        BombsPlaced++;
        bomb.Place(position, true);

        if (BombPlaced != null)
            BombPlaced();

        return true;
    }

    /// <summary>
    /// Runs at most once per load and only when there are owned bombs. It unfreezes the world,
    /// bangs the bombs from last to first, then stores each owned bomb's position, with zero for an
    /// unplaced one, for RestoreBombs.
    /// </summary>
    public static void DetonateBombs()
    {
        if (_bombs.Count == 0)
        {
            return;
        }
        if (HasDetonated)
        {
            return;
        }

        DynamicToggle(false);

        HasDetonated = true;
        for (int i = _bombs.Count - 1; i >= 0; i--)
            _bombs[i].Bang();

        _bombPositions.Clear();
        foreach (Bomb bomb in _bombs)
        {
            if (bomb.IsPlaced)
            {
                _bombPositions.Add(bomb.Position);
            }
            else
            {
                _bombPositions.Add(Vector3.zero);
            }
        }

        // A level's FakeShadow child, if it has one, is hidden once the bombs go off.
        Transform shadow = LevelRoot.transform.FindChild(FakeShadow);
        if (shadow != null)
            shadow.gameObject.active = false;

        // explode sound
        // is there at least one bomb that is placed?
        bool bombExplodeSound = false;
        foreach (Bomb bomb in _bombs)
        {
            // A placed TimeBomb or ImpactBomb alone does not trigger the shared explosion sound.
            // Any fixed bomb does, placed or not.
            if (bomb.IsPlaced && !(bomb is TimeBomb) && !(bomb is ImpactBomb))
            {
                bombExplodeSound = true;
            }
        }
        if (_fixedBombs.Count > 0)
        {
            bombExplodeSound = true;
        }

        if (bombExplodeSound)
        {
            Sound.PlaySound("SmallExplosion", LevelRoot.transform);
        }

        if (Detonated != null)
            Detonated();
    }

    /// <summary>
    /// Places each bomb whose recorded position is not zero again, matching by index into the newly
    /// sorted _bombs. This relies on the reloaded level giving the same bombs in the same order.
    /// BombPlaced is raised once for the whole batch, and not at all when nothing was recorded,
    /// such as after a level change.
    /// </summary>
    public static void RestoreBombs()
    {
        if (_bombPositions.Count == 0)
        {
            return;
        }

        for (int i = 0; i < _bombPositions.Count; i++)
        {
            if (_bombPositions[i] != Vector3.zero)
            {
                _bombs[i].Place(_bombPositions[i], false);
                BombsPlaced += 1;
            }
        }

        if (BombPlaced != null)
            BombPlaced();
    }

    public void Update(float dt)
    {
        // Runs while InGame is the top screen, and also under other screens once the bombs have
        // detonated.
        if (Game.ScreenStack.Current is InGame == false &&
            HasDetonated == false)
            return;

        _powerBall.Update(dt);

        _bombs.Update(dt);
        _fixedBombs.Update(dt);

        _moving.Update(dt);
        Idols.Update(dt);

        // Small delay after placing bombs before freezing the world
        if (HasDetonated == false && Frozen == false)
        {
            // With FreezeTime 500 and dt 20 per frame, the world freezes on the 26th frame (520 >
            // 500); at 25 frames the total is exactly 500 and does not count.
            _freezeTimer += dt;
            if (_freezeTimer > FreezeTime)
            {
                DynamicToggle(true);
                Frozen = true;
            }
        }

        // Measures how long the ball has stayed stopped off the zone after detonation; any other
        // frame resets it to 0.
        if (HasDetonated && _powerBall.StoppedOffZone)
        {
            _stopTimer += Time.deltaTime;
        }
        else
        {
            _stopTimer = 0;
        }
    }

    private static void ClearAssets()
    {
        // GameObjectList.Clear destroys each block object, and the blocks leave the list through
        // their OnDisable listener.
        _blocks.Clear();
        _bombs.Clear();
        _fixedBombs.Clear();
        _moving.Clear();
        Idols.Clear();
    }

    #endregion

    #region Inner

    /// <summary>
    /// Signature for the static events above, which take no arguments.
    /// </summary>
    public delegate void EmptyHandler();

    #endregion
}
