/*
 * Turns in-game presses into bomb actions. On a fresh press it first tries to place an unplaced
 * bomb that was tapped, but only to the right of the button strip. Failing that, it lets the
 * nearest placed bomb that accepts start a drag. Menu or M opens the in-game menu. _scene is
 * static and set by the constructor, so AttemptSetBomb needs a Controls to exist first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Controls
{
    /// <summary>
    /// Update sets this on the press frame and clears it on the next frame without a fresh press.
    /// While it is true, a press is ignored.
    /// </summary>
    public static bool ButtonDown { get; set; }
    private const float MainButtonWidth = 0.3f;
    private static Scene _scene;

    public Controls(Scene scene)
    {
        _scene = scene;
    }

    public void Update()
    {
        // Nothing happens, including the menu keys, unless the current screen is InGame.
        if (!(Game.ScreenStack.Current is InGame)) return;
        if (Input.GetMouseButtonDown(0) && !ButtonDown)
        {
            Vector3 screenPos = MousePosition;
            Vector3 worldPos = Scene.ScreenToWorld(screenPos);
            var didTouch = false;

            var placedBombs  = new List<Bomb>(Scene.Bombs);
            // Sorts nearest first so the closest bomb is tried first. Distances are scaled by 100
            // and truncated to int, so bombs less than 0.01 apart compare equal.
            placedBombs.Sort((b1, b2) => (int)(Vector3.Distance(b1.Position, worldPos)*100 - Vector3.Distance(b2.Position, worldPos)*100));

            // Behind the control buttons, we can search
            var xpos = (MousePosition.x / Screen.width);
            // xpos is the fraction of the screen width, so only presses beyond the left 30 percent
            // can pick up a new bomb.
            if (xpos > MainButtonWidth)
            {
                // Unprojects at a depth of minus the camera's z, less 3, which is the depth at
                // which IsTouching tests the tap.
                screenPos.z = -Camera.mainCamera.transform.position.z -3;
                Vector3 p = Camera.mainCamera.ScreenToWorldPoint(screenPos);

                foreach (Bomb bomb in placedBombs)
                {
                    if (bomb.IsPlaced)
                        continue;

                    // see if it's been tapped
                    if (bomb.IsTouching(p) && _scene.AttemptAddBomb(worldPos, bomb))
                    {
                        didTouch = true;
                    	break;
                    }
                }
            }

            // see if it's been already placed and is being dragged
            if (!didTouch)
            {
                foreach (Bomb bomb in placedBombs)
                {
                    if (!bomb.IsPlaced)
                        continue;

                    // The first placed bomb, in nearest-first order, that accepts the drag ends
                    // the search.
                    if (bomb.TryDrag(worldPos))
                    {
                        break;
                    }
                }
            }

            ButtonDown = true;
        }
        else
            ButtonDown = false;
        
		if (Input.GetKeyDown(KeyCode.Menu) ||
		    Input.GetKeyDown(KeyCode.M))
		{
            Sound.PlaySound("Button", null);
		    Game.ScreenStack.Next(new InGameMenu());
		}
    }

    public static void AttemptSetBomb(Vector3 screenPos)
    {
        Vector3 worldPos = Scene.ScreenToWorld(screenPos);
        SetBomb(worldPos, screenPos);
    }

    /// <summary>
    /// Starts from the mouse position and replaces it with any touch that is higher on screen, so
    /// the highest touch wins. With no touches, it returns the mouse position.
    /// </summary>
    public static Vector3 MousePosition
    {
        get
        {
            var screenPos = Input.mousePosition;

            if (Input.touchCount > 0)
            {
                // use which ever touch is highest
                foreach (Touch tch in Input.touches)
                {
                    if (tch.position.y > screenPos.y)
                        screenPos = new Vector3(tch.position.x, tch.position.y, 0.0f);
                }

            }

            return screenPos;
        } 
    }

    private static void SetBomb(Vector3 worldPos, Vector3 screenPos)
    {
        // Viewport coordinates run from 0 to 1 across the screen.
        screenPos = Camera.mainCamera.ScreenToViewportPoint(screenPos);
        screenPos.z = 1.0f;
        // Only a press in the bottom-left corner square, with both x and y at 0.3 or below, is
        // refused. For example, viewport (0.2, 0.5) is accepted.
        if (screenPos.y > MainButtonWidth || screenPos.x > MainButtonWidth)
            _scene.AttemptAddBomb(worldPos);
    }
}
