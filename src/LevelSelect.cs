/*
 * Builds and runs the level-select screen: BlockCount areas, each holding a 3×3 grid of level
 * icons, switched by sliding horizontally. Icons, areas, CurrentBlock and slide flags are static,
 * so Completed, UnlockNext, CheckArea and State can update them between instances. Those static
 * members index _icons, so the constructor must run before they are used. Pressing an icon clears
 * _slideProper, and Update follows the held pointer through RefreshTouch. On release, ReleaseSlide
 * settles the icons, while IconSelected opens a level only if the press never turned into a slide.
 */
using Bomba.Achievements;
using UnityEngine;

// Handles the whole selection process - sliding area, choosing level, etc.
internal class LevelSelect : IScreen
{
    private const float IconSpacing = 2f;
    private const int ColumnRowCount = 3;
    private const float BlockSpacing = 8f;
    private const float SlideThreshold = 0.3f;

    /// <summary>
    /// The top-left icon sits at (-2, 6.2). With spacing 2 the grid spans x from -2 to 2 and y from
    /// 6.2 down to 2.2.
    /// </summary>
    private readonly Vector3 IconOffset = new Vector3(-IconSpacing, 6.2f, 0);

    public const int LevelsPerBlock = 9;
    /// <summary>
    /// With one block, LevelCount is 9 and CalcBlockPos can only return block 0, so sliding never
    /// changes the area.
    /// </summary>
    public static readonly int BlockCount = 1;
    public static readonly int LevelCount = LevelsPerBlock*BlockCount;
    public static int CurrentBlock { get; private set; }

    private readonly GameObject _backButton;
    private static UnityObjectList<Area> _areas;
    private static UnityObjectList<LevelIcon> _icons;
    private static SlideDots _slideDots;

    private bool _visible;


    public LevelSelect()
    {
        _slideDots = new SlideDots();
        _slideDots.Hide();

        _backButton = Game.Find("BackButton");
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnTouchDown, Back, _backButton);
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnMouseDown, Back, _backButton);
        _backButton.active = false;

        _areas = new UnityObjectList<Area>();
        for (int i = 0; i < BlockCount; i++)
        {
            _areas.Add(new Area(i));
        }

        _icons = new UnityObjectList<LevelIcon>();

        // Levels are numbered from 1 in block, row, column order; e.g. block 0, row 1, column 2 is
        // level 6 at (2, 4.2, 0).
        int counter = 1;
        for (int i = 0; i < BlockCount; i++)
        {
            for (int j = 0; j < ColumnRowCount; j++)
            {
                for (int k = 0; k < ColumnRowCount; k++)
                {
                    var pos = new Vector3(k*IconSpacing, -j*IconSpacing, 0);
                    pos += IconOffset;
                    pos += BlockSpacing*i*Vector3.right;

                    var icon = new LevelIcon(counter, i, pos);
                    _icons.Add(icon);

                    // A press on any icon resets _slideProper, and a release over an icon tries to
                    // open its level.
                    icon.OnTouchDown += StartDrag;
                    icon.OnMouseDown += StartDrag;
                    icon.OnTouchUp += IconSelected;
                    icon.OnMouseUp += IconSelected;

                    counter++;
                }
            }

            // Place shadow by icons.
            GameObject shadow = (GameObject) GameObject.Instantiate(Resources.Load("Prefabs/Misc/FakeShadow"));
            // Shifted by the block's offset, so each block gets its own shadow, handed to that
            // block's last icon.
            shadow.transform.position += (i*BlockSpacing) * Vector3.right;

            _icons[_icons.Count - 1].AddChild(shadow);
        }

        // On first run, level 1's icon becomes Incomplete and the SAVED key is stored, so this
        // happens only once.
        if (!PlayerPrefs.HasKey(SavedKey))
        {
            _icons[0].State = AchievmentState.Incomplete;
            PlayerPrefs.SetInt(SavedKey, 1);
        }

        // If no level is Incomplete, the first Locked one becomes Incomplete. Because
        // AllLevelsComplete is false, some Locked level must exist in that case, so the index is
        // never -1 there.
        if (!AllLevelsComplete) //We broke a level, lets unlock something
        {
            bool incompleteExists = false;
            int firstUncompletedLevel = -1;
            for (int i = 0; i < LevelCount; i++)
            {
                if (_icons[i].State == AchievmentState.Incomplete)
                {
                    incompleteExists = true;
                }
                if (firstUncompletedLevel == -1 && _icons[i].State == AchievmentState.Locked)
                {
                    firstUncompletedLevel = i;
                }
            }
            if (!incompleteExists)
            {
                _icons[firstUncompletedLevel].State = AchievmentState.Incomplete;
            }
        }
    }

    private void StartDrag(UnityObject unityobj, System.EventArgs args)
    {
        _slideProper = false;
    }

    public static void Completed(int attempts)
    {
        int level = Scene.Level;
        LevelIcon icon = _icons[level - 1];
        AchievmentState gotState = LevelIcon.CalcState(attempts);

        // Keeps whichever state has the lower enum value, so a replay never raises a level's
        // stored state.
        if (gotState < icon.State)
        {
            icon.State = gotState;
        }

        UnlockNext();

        // LessBombs is reported when fewer bombs were placed than the player owns.
        if (Scene.BombsPlaced < Scene.TotalOwnedBombs)
        {
            Debug.Log(Scene.BombsPlaced + " " + Scene.TotalOwnedBombs);
            AchievementCenter.Completed(new LessBombs());
        }

        if (gotState == AchievmentState.Gold)
        {
            AchievementCenter.Completed(new GotGold());
        }

        // WinningSpirit is reported if any idol in the scene broke.
        bool spiritBreak = false;
        foreach (Idol idol in Scene.Idols)
        {
            if (idol.Broken)
            {
                spiritBreak = true;
            }
        }
        if (spiritBreak)
        {
            AchievementCenter.Completed(new WinningSpirit());
        }

        // The two thresholds are checked independently, so 50 or more attempts reports both
        // achievements.
        if (Scene.Attempts >= 20)
        {
            AchievementCenter.Completed(new TwentyAttempts());
        }
        if (Scene.Attempts >= 50)
        {
            AchievementCenter.Completed(new FiftyAttempts());
        }

        bool areaComplete = true;
        // Checks only the current block's icons; e.g. block 0 covers indices 0 to 8.
        for (int i = CurrentBlock*LevelsPerBlock; i < CurrentBlock*LevelsPerBlock + LevelsPerBlock; i++)
        {
            if (_icons[i].State == AchievmentState.Locked || _icons[i].State == AchievmentState.Incomplete)
            {
                areaComplete = false;
            }
        }
        if (areaComplete)
        {
            AchievementCenter.Completed(new AreaComplete());
        }

        bool templeGold = true;
        for (int i = CurrentBlock*LevelsPerBlock; i < CurrentBlock*LevelsPerBlock + LevelsPerBlock; i++)
        {
            if (_icons[i].State != AchievmentState.Gold)
            {
                templeGold = false;
            }
        }
        if (templeGold)
        {
            AchievementCenter.Completed(new TempleGold());
        }
    }

    /// <summary>
    /// Only a Locked next level changes, to Incomplete. After the last level, e.g. level 9 of 9,
    /// nothing changes.
    /// </summary>
    public static void UnlockNext() //Unlock level after current
    {
        int nextLevel = Scene.Level + 1;

        if (nextLevel > _icons.Count)
        {
            return;
        }

        LevelIcon icon = _icons[nextLevel - 1];

        if (icon.State == AchievmentState.Locked)
        {
            icon.State = AchievmentState.Incomplete;
        }
    }

    public static bool AllLevelsComplete
    {
        get
        {
            bool ret = true;

            // Scans every icon without stopping early; any Locked or Incomplete icon makes the
            // result false.
            foreach (LevelIcon icon in _icons)
            {
                if (icon.State == AchievmentState.Locked || icon.State == AchievmentState.Incomplete)
                {
                    ret = false;
                }
            }

            return ret;
        }
    }

    public static bool AllLevelsGold
    {
        get
        {
            bool ret = true;

            foreach (LevelIcon icon in _icons)
            {
                if (icon.State != AchievmentState.Gold)
                {
                    ret = false;
                }
            }

            return ret;
        }
    }

    public static int GetNextLevel() //Returns -1 if there are no more levels
    {
        int nextLevel = Scene.Level + 1;

        if (nextLevel > _icons.Count)
        {
            return -1;
        }

        return nextLevel;
    }

    public void Show()
    {
        _visible = true;
        _backButton.active = true;
        // Shows only the current block's area and clears any leftover slide before the icons
        // appear.
        _areas[CurrentBlock].Show(instant: false);

        _sliding = false;

        ShowIcons();

        // Makes the PowerZoneGlow material fully transparent by zeroing its alpha and keeping its
        // colour.
        var glow = GameObject.Find("PowerZoneGlow");
        Color glowColor = glow.renderer.material.color;
        glowColor.a = 0;
        glow.renderer.material.color = glowColor;
    }

    private static void ShowIcons()
    {
        for (int i = 0; i < BlockCount; i++)
        {
            // Shows the current block and its immediate neighbours, e.g. blocks 1 to 3 when
            // CurrentBlock is 2, and hides every other block.
            bool shouldBeVisible = (i == CurrentBlock - 1) || (i == CurrentBlock) || (i == CurrentBlock + 1);
            ShowIcons(i, shouldBeVisible);
        }
    }

    private static void ShowIcons(int block, bool visible)
    {
        foreach (var icon in _icons)
        {
            if (icon.Block == block)
            {
                if (visible)
                {
                    icon.Show();
                }
                else
                {
                    icon.Hide();
                }
            }
        }
    }

    public void Hide()
    {
        _visible = false;
        _slideDots.Hide();

        _backButton.active = false;
        foreach (var icon in _icons)
        {
            icon.Hide();
        }
    }

    private void Back(GameObject trigger, EUnityEvent eUnityEvent, System.EventArgs args)
    {
        Game.ScreenStack.Back();
    }

    /// <summary>
    /// _sliding means a press is being tracked from _slideStart. _slideProper means it moved more
    /// than SlideThreshold sideways, which also stops the release from opening a level.
    /// </summary>
    private static bool _sliding = false;
    private static bool _slideProper = false;
    private Vector3 _slideStart;
    private static Vector3 _slideOffset;


    private void IconSelected(UnityObject unityObj, System.EventArgs args)
    {
        // A release that ends a real slide doesn't open a level.
        if (_slideProper)
        {
            return;
        }

        LevelIcon icon = unityObj as LevelIcon;

        if (icon.State == AchievmentState.Locked)
        {
            return;
        }

        var scene = new InGame(icon.Level);
        Game.ScreenStack.Next(scene);

        Sound.PlaySound("Button");

        Scene.CheckForNewBomb();

        // The rules screen is pushed over the new game screen the first time any level is opened,
        // as recorded by the RULES key.
        if (!PlayerPrefs.HasKey(RulesKey))
        {
            Game.ScreenStack.Next(new HowToPlay());
            PlayerPrefs.SetInt(RulesKey, 1);
        }
    }

    const string SavedKey = "SAVED";
    const string RulesKey = "RULES";

    public void Die()
    {
    }
    

    public void Update(float dt)
    {
        // Areas update even while this screen is hidden. Icons and input are handled only while it
        // is visible.
        _areas.Update(dt);

        if (!_visible)
        {
            return;
        }

        _icons.Update(dt);

        // The slide is tracked while the button is held, and the first frame after release settles
        // it.
        if (Input.GetMouseButton(0))
        {
            RefreshTouch(Controls.MousePosition);
        }
        else if (_sliding)
        {
            ReleaseSlide();
        }

        if (Input.GetKeyDown(KeyCode.Escape)) //Back button on android or escape on PC
        {
            Game.ScreenStack.Back();
        }
    }

    public static AchievmentState State(int level)
    {
        return _icons[level - 1].State;
    }

    public static void CheckArea(int level)
    {
        // Finds the block that holds level, e.g. level 10 is in block (10-1)/9 = 1. Moving from
        // block 0 to 1 shifts every icon home by -8, and the dots are updated but stay hidden.
        int newBlock = (level - 1)/LevelsPerBlock;

        if (newBlock != CurrentBlock)
        {
            _areas[CurrentBlock].Hide(instant: false);
            _areas[newBlock].Show(instant: false);

            foreach (var icon in _icons)
            {
                icon.NewHome((CurrentBlock - newBlock)*BlockSpacing);
            }

            CurrentBlock = newBlock;

            _slideDots.Select(newBlock);
            _slideDots.Hide();
        }
    }


    private void RefreshTouch(Vector2 touchPos)
    {
        // Converts the pointer to world space at depth 0 and keeps only the horizontal travel from
        // where the press began.
        var touchWorldPos = UnityHelper.ScreenDepthToWorld(touchPos, 0);

        if (!_sliding)
        {
            _slideStart = touchWorldPos;
            _sliding = true;
        }

        var changed = touchWorldPos - _slideStart;
        changed.y = 0;
        changed.z = 0;

        // Icons stay still until the travel passes 0.3 units, so a tap doesn't slide them. Once
        // set, _slideProper stays true until an icon press resets it.
        if (!_slideProper)
        {
            if (Mathf.Abs(changed.x) > SlideThreshold)
            {
                _slideProper = true;
            }
            else
            {
                return;
            }
        }

        _slideOffset = changed;

        foreach (var icon in _icons)
        {
            icon.Offset(_slideOffset);
        }
    }

    private static void ReleaseSlide()
    {
        if (_slideProper)
        {
            if (OverNewBlock())
            {
                ChangeArea();

                foreach (var icon in _icons)
                {
                    // Homes shift with the slide's sign. A rightward slide gives +8, matching
                    // CalcBlockPos picking CurrentBlock - 1.
                    icon.NewHome(Mathf.Sign(_slideOffset.x)*BlockSpacing);
                }
            }

            foreach (var icon in _icons)
            {
                icon.ReturnHome();
            }
        }

        _sliding = false;
        // Cleared last because OverNewBlock, ChangeArea and the NewHome shift above all read it.
        _slideOffset = Vector3.zero;
    }

    private static void ChangeArea()
    {
        var newArea = CalcBlockPos();

        _areas[CurrentBlock].Hide(instant: false);
        _areas[newArea].Show(instant: false);

        CurrentBlock = newArea;
        _slideDots.Select(CurrentBlock);

        ShowIcons();
    }

    private static bool OverNewBlock()
    {
        var pos = CalcBlockPos();
        return pos != CurrentBlock;
    }

    private static int CalcBlockPos()
    {
        // A slide must pass one icon spacing (2 units) to pick a neighbour. A rightward slide
        // picks CurrentBlock - 1 and a leftward one CurrentBlock + 1, and a result outside the
        // existing blocks keeps the current one.
        if (Mathf.Abs(_slideOffset.x) > IconSpacing)
        {
            int newBlock = (int)Mathf.Sign(_slideOffset.x);
            newBlock = CurrentBlock - newBlock;
            if (newBlock >= 0 && newBlock < BlockCount)
            {
                return newBlock;
            }
            else
            {
                return CurrentBlock;
            }
        }
        else
        {
            return CurrentBlock;
        }
    }
}
