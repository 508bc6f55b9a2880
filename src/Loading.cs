/*
 * Splash screen that waits, loads the LoadingDemo level additively in the background, waits again,
 * then removes the loading objects, builds the shared level select, starts the music and pushes
 * the main menu. Update runs this as a state machine over the started, precached and finished
 * flags, with _timer measuring each wait; once finished it does nothing more.
 */
using System.Collections.Generic;
using UnityEngine;

class Loading : IScreen
{
    // Methods

    public Loading(ScreenStack screens)
    {
        _screens = screens;
        _gameObject = Game.Find("Loading");
        _image = Game.Find(ImageName);
        _lite = Game.Find("Lite");

        UnityHelper.ScaleGuiTexFull(_image.guiTexture, 768, 1024);
    }

    public void Show()
    {
        _gameObject.SetActiveRecursively(true);
        _lite.active = true;
    }

    public void Hide()
    {
        // Only the splash image is deactivated here, while Show turns on the whole Loading object.
        _image.SetActiveRecursively(false);
        _lite.active = false;
    }

    public void Die()
    {
        Hide();
    }

    public void Update(float dt)
    {
        if (_finished)
            return;

        _timer += dt;

        // Stage one starts the async load after 200 units of dt; _loadingAsync is read below only
        // once _started is set, so it is not null there.
        if (!_started && _timer > 200)
        {
            // give the splash a moment to show before loading
            _loadingAsync = Application.LoadLevelAdditiveAsync("LoadingDemo");
            _started = true;
        }
        else if (_started && !_precached && _loadingAsync.isDone)
        {
            // Restarting the timer makes a second wait of 200 follow the finished load.
            _timer = 0;
            _precached = true;
        }
        else if (_precached)
        {
            if (_timer > 200)
            {
                GameObject loadingRoot = GameObject.Find("LoadingRoot");
                Object.Destroy(loadingRoot);

                Game.RefreshObjectList(true);

                // MainMenu.Play pushes this static instance, so it has to exist before the main
                // menu is shown.
                MainMenu.LevelSelect = new LevelSelect();
                MainMenu.LevelSelect.Hide();

                Sound.LoadPresets();
                Sound.PlayMusic("MainMusic", null);

                _screens.Next(new MainMenu());
                _finished = true;
            }
        }
    }

    private void Precache(string name)
    {
        Object prefab = Resources.Load(name);
        Precache(prefab);
    }

    private void Precache(Object prefab)
    {
        Object instance = Object.Instantiate(prefab);
        _tempObjects.Add(instance);
    }

    // Members

    private const string ImageName = "LoadingSplash";
    private const int WaitFrames = 5;

    private GameObject _gameObject;
    private ScreenStack _screens;
    private GameObject _image;
    private bool _started;
    private bool _precached;
    private bool _finished;
    private List<Object> _tempObjects;
    private List<UnityObject> _tempUObjects;
    private AsyncOperation _loadingAsync;
    private float _timer;
    private GameObject _lite;
}
