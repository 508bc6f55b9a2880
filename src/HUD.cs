using UnityEngine;

/// <summary>
/// The in-game controls. Next shows only from the win until a level loads.
/// </summary>
class HUD : Menu
{
    // Methods

    public HUD()
    {
        Count = new Count();
        OptionBounds = _menuParent.guiTexture.GetScreenRect();

        Scene.WinningStarted += ShowNext;
        Scene.LevelLoaded += HideNext;
    }

    protected override void CreateButtons()
    {
        CreateButton("Detonate", Scene.DetonateBombs);
        CreateButton("Retry", Retry);
        CreateButton("Menu", OpenMenu);
        CreateButton("Next", Scene.NextLevel);
        _next = _buttons[3];
    }

    private void Retry()
    {
        Sound.PlaySound("Button");
        Scene.Reset();
        Scene.RestoreBombs();
    }

    private void OpenMenu()
    {
        Sound.PlaySound("Button");
        Game.ScreenStack.Next(new InGameMenu());
    }

    private void ShowNext()
    {
        _next.active = true;
    }

    private void HideNext()
    {
        _next.active = false;
    }

    public override void Show()
    {
        base.Show();
        _next.active = Scene.Winning;
    }

    public override void Die()
    {
        base.Die();
        Scene.WinningStarted -= ShowNext;
        Scene.LevelLoaded -= HideNext;
    }

    // Properties

    public static Count Count { get; private set; }

    /// <summary>
    /// The screen rect of the HUD's own texture, which dragged bombs keep off.
    /// </summary>
    public static Rect OptionBounds { get; private set; }

    // Members

    private GameObject _next;
}
