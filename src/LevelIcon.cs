using System;
using UnityEngine;

/// <summary>
/// One level's icon on the level select. It shows the child named after its state, and eases
/// toward its home plus the slide offset.
/// </summary>
class LevelIcon : PrefabUnityObject
{
    private const float MoveSpeed = 0.01f;

    private Vector3 _home;
    private Vector3 _offset;

    public LevelIcon(int level, int block, Vector3 pos) : base(pos)
    {
        Level = level;
        Block = block;
        _home = pos;
    }

    public int Level { get; private set; }

    public int Block { get; private set; }

    /// <summary>
    /// Saved per level; a level with nothing saved is Locked. A hidden icon shows it on Show.
    /// </summary>
    public AchievmentState State
    {
        get { return PlayerPrefs.HasKey(Key) ? (AchievmentState)PlayerPrefs.GetInt(Key) : AchievmentState.Locked; }
        set
        {
            PlayerPrefs.SetInt(Key, (int)value);
            if (_gameObject.active)
                ShowState();
        }
    }

    private string Key { get { return "Level" + Level; } }

    public static AchievmentState CalcState(int attempts)
    {
        if (attempts <= 1)
            return AchievmentState.Gold;
        if (attempts <= 3)
            return AchievmentState.Silver;
        return AchievmentState.Bronze;
    }

    public void Show()
    {
        _gameObject.SetActiveRecursively(true);
        ShowState();
    }

    public void Hide()
    {
        _gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// While the level select is slid, the icon follows the finger by this offset from its home.
    /// </summary>
    public void Offset(Vector3 offset)
    {
        _offset = offset;
    }

    public void NewHome(float dx)
    {
        _home.x += dx;
    }

    public void ReturnHome()
    {
        _offset = Vector3.zero;
    }

    public override void Update(float dt)
    {
        UnityHelper.Pull(_gameObject.transform, _home + _offset, MoveSpeed, dt);
    }

    /// <summary>
    /// Only the state children are switched; others, such as the shadow, are left alone.
    /// </summary>
    private void ShowState()
    {
        string state = State.ToString();
        foreach (Transform child in _gameObject.transform)
        {
            if (Enum.IsDefined(typeof(AchievmentState), child.name))
                child.gameObject.active = child.name == state;
        }
    }
}
