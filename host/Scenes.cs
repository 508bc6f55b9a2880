/*
 * Builds the game's two scenes and its loadable assets out of bare GameObjects. Register stores a
 * builder for each scene in Application.levels, and puts prefabs, textures and the nine levels
 * into Resources under the paths the game loads. The helpers build on each other: Make names,
 * places and parents an object, Shape adds a Renderer, Block adds a Rigidbody and a Collider to a
 * Shape, Gui adds a GUITexture sized by the object's scale, and Button pairs a Gui with a Hilite
 * twin. A scene builder runs when its scene loads, while the assets are made once in Register.
 */
using System;
using UnityEngine;

/// <summary>
/// The engine's scenes and assets, built from blank placeholder objects under the names that the
/// game looks up, with the children and components that it reads. Positions are in world units;
/// a GUI texture's position and scale are fractions of the 800x480 screen.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Host.Start loads this scene first.
    /// </summary>
    public const string Main = "Main";
    public const string Menu = "LoadingDemo";
    /// <summary>
    /// Handed to Game.FullVersionUrl, which PurchaseGame opens.
    /// </summary>
    public const string StoreAddress = "https://example.com/full-version";
    /// <summary>
    /// SmallExplosion and LargeExplosion appear here and in the explosion list, under different
    /// paths: one entry gets an AudioSource, the other a ParticleEmitter.
    /// </summary>
    public static readonly string[] SoundNames =
    {
        "Button", "MainMusic", "FinishMusic", "Bomba", "Fireworks", "DragBomb", "DropBomb", "SmallExplosion",
        "LargeExplosion", "Stone1", "Stone2", "Count1", "Count2", "Count3", "IdolBreak", "Spirit"
    };

    public static void Register(bool levelTest)
    {
        // The Main builder is a closure, so the levelTest chosen at start reaches BuildMain
        // whenever that scene loads.
        Application.levels[Main] = () => BuildMain(levelTest);
        Application.levels[Menu] = BuildMenu;

        Register("Prefabs/LevelIcon", LevelIcon());
        Register("Prefabs/Misc/FakeShadow", Shape("FakeShadow", null, 4, 1.6f, 0.5f));
        Register("Prefabs/Count", Shape("Count", null, 0, 4, -3));
        // The popup carries an Icon shape and a Title whose TextMesh holds its text.
        GameObject popup = Make("Popup", null, 0, 5.8f, -3);
        Shape("Icon", popup, -1, 5.8f, -3);
        Make("Title", popup, 0, 5.8f, -3).AddComponent<TextMesh>();
        Register("Prefabs/Popup", popup);
        foreach (string sound in SoundNames)
            Register("Prefabs/Sounds/" + sound, Make(sound, null, 0, 0, 0)).AddComponent<AudioSource>();
        foreach (string explosion in new[] { "SmallExplosion", "LargeExplosion", "Smoke", "Sparkles" })
            Register("Prefabs/Explosions/" + explosion, Make(explosion, null, 0, 0, 0)).AddComponent<ParticleEmitter>();
        GameObject debris = Make("Debris", null, 0, 0, 0);
        // Debris holds two pieces 0.4 apart, each with its own Rigidbody and Collider.
        Block("Piece1", debris, -0.2f, 0);
        Block("Piece2", debris, 0.2f, 0);
        Register("Prefabs/Explosions/Debris", debris);
        Register("Prefabs/Misc/BombaTitle", Shape("BombaTitle", null, 0, 6, -2));
        Register("Prefabs/Misc/Complete", Shape("Complete", null, 0, 4.5f, -2));
        Register("Prefabs/Misc/IdolShadow", Shape("IdolShadow", null, 0, 1, 0));
        Register("Prefabs/Dynamic/Idol", Block("Idol", null, 0, 0));
        for (int i = 1; i <= 3; i++)
            Register("Images/Count" + i, new Texture2D { name = "Count" + i });
        // One texture per AchievementIcon name, so a new icon value gets its image with no other
        // change here.
        foreach (string icon in Enum.GetNames(typeof(Bomba.Achievements.Achievement.AchievementIcon)))
            Register("Images/Achievements/" + icon, new Texture2D { name = icon });
        // Levels 1 to 9 cover every entry of LevelOrder.Order, whose prefab path is Levels/Level
        // plus the entry.
        for (int level = 1; level <= 9; level++)
            Register("Levels/Level" + level, Level("Level" + level, level));
    }

    private static void BuildMain(bool levelTest)
    {
        // Far back with a narrow view, so the bomb tray and the level are seen with little
        // perspective.
        Make("Main Camera", null, 0, 2.5f, -30).AddComponent<Camera>().fieldOfView = 25;
        Game game = Make("Game", null, 0, 0, 0).AddComponent<Game>();
        // Both fields are set while the scene is built, before Host.Frame first calls Game.Start,
        // which copies them into its statics.
        game.LevelTestMode = levelTest;
        game.FullVersionUrl = StoreAddress;
        Make("GameCenterManager", null, 0, 0, 0).AddComponent<GameCenterManager>();
        // LoadingSplash is a full-screen GUI child of Loading, centred at half width and half
        // height.
        Gui("LoadingSplash", Make("Loading", null, 0, 0, 0), 0.5f, 0.5f, 1, 1);
        Gui("Lite", null, 0.5f, 0.92f, 0.2f, 0.08f);
        // In level-test mode the layout of level 1 is built under the name LevelRoot, the object
        // that Game.LevelTestMode plays.
        if (levelTest)
            Level("LevelRoot", 1);
    }

    /// <summary>
    /// The menu scene; the screens that are not showing start inactive.
    /// </summary>
    private static void BuildMenu()
    {
        // LoadingRoot stays active, as do BackButton, SlideDots and Area0, because they are not in
        // the list hidden at the end.
        Make("LoadingRoot", null, 0, 0, 0);

        GameObject mainMenu = Make("MainMenu", null, 0, 0, 0);
        Button("NewGame", mainMenu, 0.5f, 0.6f);
        Button("Continue", mainMenu, 0.5f, 0.4f);
        Gui("BuyFull", mainMenu, 0.85f, 0.08f, 0.2f, 0.1f);
        Gui("GameCenter", mainMenu, 0.1f, 0.08f, 0.1f, 0.1f);
        Gui("Splash", mainMenu, 0.5f, 0.5f, 1, 1);

        GameObject options = Make("OptionsMenu", null, 0, 0, 0);
        Button("Back", options, 0.1f, 0.9f);
        Button("Sound", options, 0.3f, 0.5f);
        Button("Music", options, 0.7f, 0.5f);
        // This Credits button shares its name with the Credits screen below; Game.Find returns the
        // screen, which sits at the root with depth 0 against the button's depth 1.
        Button("Credits", options, 0.5f, 0.2f);
        // Each muted icon is a child of its speaker, at the same point and size.
        Gui("SoundMuted", Gui("SoundSpeaker", options, 0.3f, 0.7f, 0.1f, 0.1f), 0.3f, 0.7f, 0.1f, 0.1f);
        Gui("MusicMuted", Gui("MusicSpeaker", options, 0.7f, 0.7f, 0.1f, 0.1f), 0.7f, 0.7f, 0.1f, 0.1f);
        Gui("BlackBacking", options, 0.5f, 0.5f, 1, 1);

        GameObject credits = Gui("Credits", null, 0.5f, 0.5f, 1, 1);
        Gui("BackButton", null, 0.1f, 0.9f, 0.1f, 0.1f);
        Gui("Marker", Gui("Dot", Make("SlideDots", null, 0, 0, 0), 0.5f, 0.05f, 0.02f, 0.02f), 0.5f, 0.05f, 0.02f, 0.02f);

        GameObject area = Make("Area0", null, 0, 0, 0);
        GameObject clouds = Make("Clouds", area, 0, 0, 0);
        // The clouds are scaled to 6 and 4 while the other shapes keep their default scale.
        Shape("Cloud1", clouds, -4, 7, 8).transform.localScale = Vector3.one * 6;
        Shape("Cloud2", clouds, 5, 6, 10).transform.localScale = Vector3.one * 4;
        GameObject aurora = Make("Aurora", area, 0, 0, 0);
        Shape("Aurora1", aurora, 0, 8, 10);
        Shape("Aurora2", aurora, 3, 8, 12);
        GameObject godRays = Make("GodRays", area, 0, 0, 0);
        Shape("GodRay1", godRays, -2, 6, 5);
        Shape("GodRay2", godRays, 2, 6, 5);
        Shape("FlameGlow", Shape("Flame", Make("Flames", area, 0, 0, 0), -6, 1, 2), -6, 1.2f, 2);
        Shape("Waterfall", area, 7, 3, 6);
        Shape("Lighting", area, 0, 3, 12);
        Make("Directional light", area, 0, 10, 0).AddComponent<Light>();
        Shape("PowerZoneGlow", area, 3, 0.2f, 0);

        // The HUD object has its own texture, whose screen rect HUD reads as OptionBounds.
        GameObject hud = Gui("HUD", null, 0.1f, 0.15f, 0.2f, 0.3f);
        Button("Detonate", hud, 0.08f, 0.1f);
        Button("Retry", hud, 0.08f, 0.25f);
        Button("Menu", hud, 0.06f, 0.92f);
        Button("Next", hud, 0.9f, 0.1f);

        GameObject inGameMenu = Make("InGameMenu", null, 0, 0, 0);
        Button("Resume", inGameMenu, 0.5f, 0.75f);
        Button("Tutorial", inGameMenu, 0.5f, 0.6f);
        Button("Options", inGameMenu, 0.5f, 0.45f);
        Button("LevelSelect", inGameMenu, 0.5f, 0.3f);

        GameObject tute = Gui("Tute", null, 0.5f, 0.5f, 0.8f, 0.8f);
        // Tute finds a page with FindChild on a type's name or a TuteType name, so Idol and
        // BouncyBall must match those enum values exactly.
        foreach (string page in new[] { "TimeBomb", "DirBomb", "ImpactBomb", "FixedBomb", "Idol", "BouncyBall" })
            Gui(page, tute, 0.5f, 0.5f, 0.8f, 0.8f);
        GameObject howToPlay = Gui("HowToPlay", null, 0.5f, 0.5f, 1, 1);
        GameObject buyNow = Gui("BuyNow", null, 0.5f, 0.5f, 1, 1);
        // BuyNow holds one button per platform, both at the same spot.
        Gui("Android", buyNow, 0.5f, 0.05f, 0.3f, 0.1f);
        Gui("iPhone", buyNow, 0.5f, 0.05f, 0.3f, 0.1f);

        // Hiding comes last, after every child exists, because SetActiveRecursively(false) also
        // reaches the Hilite twins and other children.
        foreach (GameObject screen in new[] { mainMenu, options, credits, hud, inGameMenu, tute, howToPlay, buyNow })
            screen.SetActiveRecursively(false);
    }

    /// <summary>
    /// A level: the power ball on its goal block, the power zone, blocks, a moving block, an idol
    /// and one bomb of each kind. Level 2's idol sits in a pit, below y = 0.
    /// </summary>
    private static GameObject Level(string name, int number)
    {
        GameObject root = Make(name, null, 0, 0, 0);
        // PowerBall is made as the goal block's child, at the same point (-3, 5).
        GameObject ball = Shape("PowerBall", Make("GoalBlock", root, -3, 5, 0), -3, 5, 0);
        ball.AddComponent<Rigidbody>();
        ball.AddComponent<Collider>().material.bounciness = 0.5f;
        Shape("Core", ball, -3, 5, 0);
        Shape("PowerZone", root, 3, 0, 0).AddComponent<Collider>();

        GameObject dynamic = Make("Dynamic", root, 0, 0, 0);
        Block("Block1", dynamic, -1, 2);
        Block("Block2", dynamic, 1, 1.5f);
        GameObject slider = Block("Slider", Make("Moving", root, 0, 0, 0), 0, 3.5f);
        // Kinematic, so the slider moves only when its position is set, not under physics.
        slider.rigidbody.isKinematic = true;
        slider.AddComponent<MovingInfo>();

        // Level 2 gives idolY = -1, so Head sits at -0.5 and Piece at -1.3; every other level
        // gives 2, with Head at 2.5 and Piece at 1.7.
        float idolY = number == 2 ? -1 : 2;
        GameObject idol = Block("Idol", Make("Idols", root, 0, 0, 0), 2, idolY);
        Shape("Head", idol, 2, idolY + 0.5f, 0);
        Shape("SpiritBang", idol, 2, idolY, 0).renderer.material.SetColor("_TintColor", Color.white);
        Block("Piece", idol, 2, idolY - 0.3f);

        GameObject bombs = Make("Bombs", root, 0, 0, 0);
        Bomb("Bomb", bombs, -2, 0);
        // Only TimeBomb gets digit children, one TextMesh each for 1, 2 and 3.
        Bomb("TimeBomb", bombs, -1, 0, "1", "2", "3");
        Bomb("DirBomb", bombs, 0, 0);
        Bomb("ImpactBomb", bombs, 1, 0).AddComponent<Collider>().enabled = false;
        Bomb("FixedBomb", bombs, 2.5f, 1);
        Shape("FakeShadow", root, 0, -0.6f, 0.5f);
        return root;
    }

    private static GameObject LevelIcon()
    {
        GameObject icon = Make("LevelIcon", null, 0, 0, 0);
        icon.AddComponent<Collider>();
        // One shape child per AchievmentState name; LevelIcon.ShowState turns on only the child
        // named after the current state.
        foreach (string state in Enum.GetNames(typeof(AchievmentState)))
            Shape(state, icon, 0, 0, 0);
        return icon;
    }

    /// <summary>
    /// A bomb with its digits, if any, and its Pulse last.
    /// </summary>
    private static GameObject Bomb(string name, GameObject parent, float x, float y, params string[] digits)
    {
        GameObject bomb = Shape(name, parent, x, y, 0);
        foreach (string digit in digits)
            Make(digit, bomb, x, y, -0.5f).AddComponent<TextMesh>().text = digit;
        Shape("Pulse", bomb, x, y, 0);
        return bomb;
    }

    private static GameObject Block(string name, GameObject parent, float x, float y)
    {
        GameObject block = Shape(name, parent, x, y, 0);
        block.AddComponent<Rigidbody>();
        block.AddComponent<Collider>();
        return block;
    }

    private static GameObject Button(string name, GameObject parent, float x, float y)
    {
        GameObject button = Gui(name, parent, x, y, 0.2f, 0.1f);
        // The Hilite twin lies exactly over its button, at the same point and size.
        Gui(name + "Hilite", button, x, y, 0.2f, 0.1f);
        return button;
    }

    private static GameObject Gui(string name, GameObject parent, float x, float y, float width, float height)
    {
        GameObject go = Make(name, parent, x, y, 0);
        // x and y are screen fractions, and the scale's x and y give width and height as
        // fractions; a 0.2 by 0.1 button covers 160 by 48 of the 800x480 screen.
        go.transform.localScale = new Vector3(width, height, 1);
        go.AddComponent<GUITexture>().texture = new Texture2D { name = name };
        return go;
    }

    private static GameObject Shape(string name, GameObject parent, float x, float y, float z)
    {
        GameObject go = Make(name, parent, x, y, z);
        go.AddComponent<Renderer>();
        return go;
    }

    private static GameObject Make(string name, GameObject parent, float x, float y, float z)
    {
        var go = new GameObject(name);
        // The world position is set before parenting, so every helper takes world coordinates, not
        // offsets from the parent.
        go.transform.position = new Vector3(x, y, z);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    private static GameObject Register(string path, UnityEngine.Object asset)
    {
        Resources.Register(path, asset);
        return asset as GameObject;
    }
}
