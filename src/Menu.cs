/*
 * Base for menu screens that turn named children of a scene object into buttons; the object is
 * found by the class name by default. The constructor finds the parent and calls the subclass's
 * CreateButtons, which calls CreateButton for each button to subscribe click and highlight
 * handlers. Show and Update work together to ignore clicks while a press that was already held
 * when the menu appeared stays down, and for a short wait after it is released. Die removes every
 * subscription from the buttons.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


abstract class Menu : IScreen
{

    #region Constants

    /// <summary>
    /// Countdown started in Show and reduced by Update's dt once the held press is released. For
    /// example, with dt 16 per frame it drops below zero on the 13th frame (200 - 13·16 = -8), and
    /// clicks then count.
    /// </summary>
    private const float TouchWaitTimer = 200;

    #endregion

    #region Members

    protected GameObject _menuParent;
    protected List<GameObject> _buttons;
    protected List<GameObject> _hilites;

    private bool _touchDown;
    private float _touchTimer;

    #endregion

    #region Constructor

    public Menu()
    {
        _menuParent = Game.Find(MenuName);

        _buttons = new List<GameObject>();
        _hilites = new List<GameObject>();

        // This runs in the base constructor, before any subclass constructor body, so
        // CreateButtons can only use fields set by initializers or by the lines above.
        CreateButtons();
    }
    #endregion

    #region abstract methods
    protected abstract void CreateButtons();
    #endregion

    #region Button methods

    protected void CreateButton(string buttonName, Action action)
    {
        // FindChild gives null when no child has that name, and reading .gameObject from it then
        // throws.
        GameObject button = _menuParent.transform.FindChild(buttonName).gameObject;
        _buttons.Add(button);
        // Wrapping the action lets a release count only after the press held at Show has cleared
        // (see Update).
        Action act = () =>
        {
            if (_touchDown == false)
            {
                action();
            }
        };
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnMouseUp, act, button);
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnTouchUp, act, button);

        // The first child supplies the highlight texture. The button swaps to it on press or enter
        // and back to its own texture on release or exit.
        Transform t = button.transform.GetChild(0);
        if (t != null)
        {
            GameObject hilite = t.gameObject;
            _hilites.Add(hilite);

            // Both textures are captured once here, so the handlers ignore any later change to
            // either object's texture.
            Texture texture = button.guiTexture.texture;
            Texture hiliteTexture = hilite.guiTexture.texture;
            Action showHilite = () =>
            {
                button.guiTexture.texture = hiliteTexture;
            };
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnMouseDown, showHilite, button);
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnTouchDown, showHilite, button);
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnMouseEnter, showHilite, button);
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnTouchEnter, showHilite, button);

            Action hideHilite = () =>
            {
                button.guiTexture.texture = texture;
            };
            // Up events now carry two handlers on this button: the click action subscribed above
            // and this texture restore.
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnMouseUp, hideHilite, button);
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnTouchUp, hideHilite, button);
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnMouseExit, hideHilite, button);
            UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnTouchExit, hideHilite, button);
        }
    }
    #endregion

    #region IScreen methods
    public virtual void Show()
    {
        _menuParent.SetActiveRecursively(true);
        foreach (GameObject h in _hilites)
        {
            // Highlight objects only lend their texture, so they are kept inactive and only the
            // button's own texture is drawn.
            h.active = false;
        }
        // If the primary mouse button is already down as the menu appears, releasing that press
        // from the previous screen will not click a button here.
        _touchDown = Input.GetMouseButton(0);
        _touchTimer = TouchWaitTimer;
    }

    public virtual void Hide()
    {
        _menuParent.SetActiveRecursively(false);
    }

    public virtual void Die()
    {
        foreach (GameObject button in _buttons)
        {
            UnityObjectComponent.UnsubscribeAll(button);
        }
    }

    public virtual void Update(float dt)
    {
        if (_touchDown)
        {
            if (Input.GetMouseButton(0) == false)
            {
                _touchTimer -= dt;
                if (_touchTimer < 0)
                    _touchDown = false;
            }
        }
    }
    #endregion

    #region protected
    protected virtual string MenuName { get { return GetType().Name; } }
    #endregion
}
