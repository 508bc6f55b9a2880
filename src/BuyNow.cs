/*
 * Purchase screen showing the Android or iPhone button child, chosen by platform. A press in the
 * bottom tenth of the screen starts a purchase. Any other press, or Menu, M or Escape, plays a
 * click and goes back a screen. Presses are ignored until the button has been seen released once.
 */
using UnityEngine;

class BuyNow : SceneUnityObject, IScreen
{
    /// <summary>
    /// Stays false until a frame with no button held, so a press that is still down when the screen
    /// opens is not acted on.
    /// </summary>
    private bool _mouseUp;
    private readonly GameObject _buyButton;

    public BuyNow()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            _buyButton = _gameObject.transform.FindChild("Android").gameObject;
        }
        else
        {
            _buyButton = _gameObject.transform.FindChild("iPhone").gameObject;
        }
    }

    public void Show()
    {
        // Only the root and the chosen button are activated. The other platform's button stays
        // inactive from earlier hiding.
        _gameObject.active = true;
        _buyButton.active = true;
    }

    public void Hide()
    {
        _gameObject.SetActiveRecursively(false);
    }

    public void Die()
    {
        _gameObject.SetActiveRecursively(false);
    }

    public override void Update(float dt)
    {
        if (Input.GetMouseButtonDown(0) && _mouseUp)
        {
            // Screen y counts up from the bottom, so on a 1024-pixel screen this is any press
            // below 102.4 pixels.
            if (Input.mousePosition.y < Screen.height * 0.1f)
            {
                Game.PurchaseGame();
            }
            else
            {
                Sound.PlaySound("Button", null);
                Game.ScreenStack.Back();
            }
        }
        else if(Input.GetKeyDown(KeyCode.Menu) || 
                 Input.GetKeyDown(KeyCode.M) ||
                 Input.GetKeyDown(KeyCode.Escape))
        {
            Sound.PlaySound("Button", null);
            Game.ScreenStack.Back();
        }

        if (!Input.GetMouseButton(0))
            _mouseUp = true;
    }
}
