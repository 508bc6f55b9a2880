/*
 * Options screen with sound and music toggles and a link to credits. Each toggle is wired both to
 * a named button and to a speaker icon whose first child is the muted icon, and RefreshSpeaker
 * shows one of the two to match the setting. One press can raise several events, so the toggles
 * share a _touched latch that Update clears once the left mouse button is released. Show re-syncs
 * the icons each time the screen appears and switches the backdrop by stack depth.
 */
using UnityEngine;

class OptionsMenu : Menu
{
    // Methods

    public OptionsMenu()
    {
    }

    protected override void CreateButtons()
    {
        CreateButton("Back", Back);
        CreateButton("Sound", SoundToggle);
        CreateButton("Music", MusicToggle);
        CreateButton("Credits", Credits);

        // The speaker fields are assigned only here, so code that uses them must run after
        // CreateButtons.
        _soundSpeaker = Game.Find("SoundSpeaker");
        RefreshSpeaker(_soundSpeaker, Sound.SoundEnabled);
        SubscribeSpeaker(_soundSpeaker, SoundToggle);

        _musicSpeaker = Game.Find("MusicSpeaker");
        RefreshSpeaker(_musicSpeaker, Sound.MusicEnabled);
        SubscribeSpeaker(_musicSpeaker, MusicToggle);

        _splash = Game.Find("Splash");
        _blackBacking = Game.Find("BlackBacking");
    }

    private static void SubscribeSpeaker(GameObject speaker, UnityObjectComponent.UnityEventHandler handler)
    {
        // both the "on" speaker and its "off" child react to presses
        UnityObjectComponent.UnsubscribeAll(speaker);
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnMouseDown, handler, speaker);
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnTouchDown, handler, speaker);

        GameObject muted = speaker.transform.GetChild(0).gameObject;
        UnityObjectComponent.UnsubscribeAll(muted);
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnMouseDown, handler, muted);
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnTouchDown, handler, muted);
    }

    private void Credits()
    {
        Sound.PlaySound("Button");
        Game.ScreenStack.Next(new Credits());
    }

    private void MusicToggle(GameObject trigger, EUnityEvent eunityevent, System.EventArgs args)
    {
        MusicToggle();
    }

    private void MusicToggle()
    {
        // only one toggle per press
        if (_touched)
            return;

        Sound.PlaySound("Button");
        Sound.MusicEnabled = !Sound.MusicEnabled;
        RefreshSpeaker(_musicSpeaker, Sound.MusicEnabled);
        _touched = true;
    }

    private void SoundToggle(GameObject trigger, EUnityEvent eunityevent, System.EventArgs args)
    {
        SoundToggle();
    }

    private void SoundToggle()
    {
        // only one toggle per press
        if (_touched)
            return;

        Sound.SoundEnabled = !Sound.SoundEnabled;
        RefreshSpeaker(_soundSpeaker, Sound.SoundEnabled);
        Sound.PlaySound("Button");
        _touched = true;
    }

    private void Back()
    {
        Sound.PlaySound("Button");
        Game.ScreenStack.Back();
    }

    private void RefreshSpeaker(GameObject speaker, bool on)
    {
        // When on is true, the speaker is shown and its muted child hidden; when it is false, the
        // reverse.
        speaker.active = on;
        speaker.transform.GetChild(0).gameObject.active = !on;
    }

    public override void Show()
    {
        base.Show();

        RefreshSpeaker(_musicSpeaker, Sound.MusicEnabled);
        RefreshSpeaker(_soundSpeaker, Sound.SoundEnabled);

        // show the backdrop only when opened from the main menu
        bool fromMainMenu = Game.ScreenStack.Count < 4;
        _splash.active = fromMainMenu;
        _blackBacking.active = fromMainMenu;
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        if (Input.GetKeyDown(KeyCode.Menu) ||
            Input.GetKeyDown(KeyCode.M) ||
            Input.GetKeyDown(KeyCode.Escape))
        {
            Game.ScreenStack.Back();
        }

        if (!Input.GetMouseButton(0))
            _touched = false;
    }

    // Members

    private GameObject _soundSpeaker;
    private GameObject _musicSpeaker;
    private GameObject _splash;
    private GameObject _blackBacking;
    private bool _touched;
}
