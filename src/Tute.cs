using System;
using UnityEngine;

/// <summary>
/// A tutorial page shown the first time a bomb type, an idol or a bouncy ball is met; any touch,
/// click or menu key goes back.
/// </summary>
class Tute : SceneUnityObject, IScreen
{
    public enum TuteType
    {
        Idol,
        BouncyBall
    }

    private readonly GameObject _page;

    public Tute(Type type) : this(type.Name)
    {
    }

    public Tute(TuteType tuteType) : this(tuteType.ToString())
    {
    }

    private Tute(string page) : this()
    {
        _page = _gameObject.transform.FindChild(page).gameObject;
    }

    protected Tute()
    {
        OnMouseDown += TouchDown;
        OnTouchDown += TouchDown;
    }

    private void TouchDown(UnityObject unityObj, EventArgs args)
    {
        Game.ScreenStack.Back();
    }

    /// <summary>
    /// Shows the object with only its page.
    /// </summary>
    public void Show()
    {
        _gameObject.active = true;
        if (_page != null)
            _page.SetActiveRecursively(true);
    }

    public void Hide()
    {
        _gameObject.SetActiveRecursively(false);
    }

    public void Die()
    {
        Hide();
        OnMouseDown -= TouchDown;
        OnTouchDown -= TouchDown;
    }

    public override void Update(float dt)
    {
        if (Input.GetKeyDown(KeyCode.Menu) ||
            Input.GetKeyDown(KeyCode.M) ||
            Input.GetKeyDown(KeyCode.Escape))
        {
            Sound.PlaySound("Button");
            Game.ScreenStack.Back();
        }
    }
}
