/*
 * Title screen: the constructor scales the splash and button textures to fixed reference
 * resolutions, the first button opens the shared level select created during loading, and the
 * second opens the options menu. Each frame Update pulses the first button's red channel. Only
 * while this screen is on top of the stack does it also handle Escape to quit, a tap in the bottom
 * right corner to buy, and a tap on the Game Center icon to show achievements.
 */
using UnityEngine;

class MainMenu : Menu
{
    // Methods

    public MainMenu()
    {
        _buyNow = Game.Find("BuyFull");
        _lite = Game.Find("Lite");
        _gameCenter = Game.Find("GameCenter");

        UnityHelper.ScaleGuiTexFull(Game.Find("Splash").guiTexture, 768, 1024);
        UnityHelper.ScaleGuiTex(Game.Find("NewGame").guiTexture, 480, 800, true);
        UnityHelper.ScaleGuiTex(Game.Find("NewGameHilite").guiTexture, 480, 800, true);
        UnityHelper.ScaleGuiTex(Game.Find("Continue").guiTexture, 480, 800, true);
        UnityHelper.ScaleGuiTex(Game.Find("ContinueHilite").guiTexture, 480, 800, true);
        UnityHelper.ScaleGuiTex(_lite.guiTexture, 480, 800, true);
        UnityHelper.ScaleGuiTex(_buyNow.guiTexture, 480, 800, false);
        UnityHelper.ScaleGuiTex(_gameCenter.guiTexture, 768, 1024, true);
    }

    public override void Show()
    {
        base.Show();

        _buyNow.active = true;
        _lite.active = true;
        _gameCenter.active = _gcVisible;
    }

    private void Play()
    {
        Sound.PlaySound("Button");
        // This reuses the static LevelSelect instead of building a new screen, so it relies on
        // Loading having set it.
        Game.ScreenStack.Next(LevelSelect);
    }

    private void Options()
    {
        Sound.PlaySound("Button");
        Game.ScreenStack.Next(new OptionsMenu());
    }

    protected override void CreateButtons()
    {
        CreateButton("NewGame", Play);
        CreateButton("Continue", Options);
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        // throb the first button
        _throbTimer += dt;
        // The red channel swings between 0.4 and 1.0; with the 0.005 factor, one full cycle takes
        // about 1257 units of accumulated dt.
        float throb = Mathf.Sin(_throbTimer * 0.005f) * 0.3f + 0.7f;
        Color col = _buttons[0].guiTexture.color;
        _buttons[0].guiTexture.color = new Color(throb, col.g, col.b);

        // The pulse above keeps running while another screen covers this one; the input handling
        // below does not.
        if (Game.ScreenStack.Current != this)
            return;

        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
            return;
        }

        // the buy button sits in the bottom right corner
        if (Input.GetMouseButtonDown(0) &&
            Input.mousePosition.x > Screen.width * 0.7f &&
            Input.mousePosition.y < Screen.height * 0.2f)
        {
            Game.PurchaseGame();
        }

        if (_gameCenter.active &&
            _gameCenter.guiTexture.HitTest(Input.mousePosition) &&
            Input.GetMouseButtonDown(0))
        {
            OnlineSystem.ShowAchievements(OnlineService.GameCenter);
            return;
        }

        if (Game.GCAvailable && !_gameCenter.active)
            _gameCenter.active = true;
    }

    // Properties

    public static LevelSelect LevelSelect { get; set; }

    // Members

    private float _throbTimer;
    private bool _loaded;
    private GameObject _buyNow;
    private GameObject _lite;
    private GameObject _gameCenter;
    private bool _gcVisible;
}
