/*
 * Full-screen credits image scaled for a 768 by 1024 layout, shown as soon as it is constructed.
 * Any click or touch, or Menu, M or Escape, returns to the previous screen. Only the key path
 * plays the button sound. Die removes the handlers the constructor added.
 */
using System;
using UnityEngine;
using Screen = UnityEngine.Screen;

class Credits : SceneUnityObject, IScreen
{
    public Credits()
    {
        Show();
        OnMouseDown += TouchDown;
        OnTouchDown += TouchDown;
        UnityHelper.ScaleGuiTexFull(_gameObject.guiTexture, 768, 1024);
    }

    private void TouchDown(UnityObject unityObj, EventArgs args)
    {
        Game.ScreenStack.Back();
    }

    public void Show()
    {
        _gameObject.SetActiveRecursively(true);
    }

    public void Hide()
    {
        _gameObject.SetActiveRecursively(false);
    }

    public void Die()
    {
        _gameObject.SetActiveRecursively(false);
        // Unsubscribing stops a dead credits screen from popping the stack on later touches.
        OnMouseDown  -= TouchDown;
        OnTouchDown  -= TouchDown;
    }

    public override void Update(float dt)
    {
		if (Input.GetKeyDown(KeyCode.Menu) || 
		    Input.GetKeyDown(KeyCode.M) ||
		    Input.GetKeyDown(KeyCode.Escape))
		{
            Sound.PlaySound("Button", null);
		    Game.ScreenStack.Back();
		}
    }
}
