/*
 * Drives the game from text commands: Start resets input and the record of started behaviours,
 * registers the scenes and loads Main. Run turns each command line into changes to Input, sent
 * messages and one or more calls to Frame. Frame invokes each behaviour's Start and Update by
 * reflection through Call, and then clears the presses that last one frame. Find and
 * ScreenPosition turn object names into screen points, which Click uses to aim the mouse and Look
 * prints.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Does the engine's part: loads the main scene, runs frames of 20 ms, and turns the commands into
/// input and messages.
/// </summary>
public static class Host
{
    /// <summary>
    /// Each Frame sets Time.deltaTime to this as seconds, 0.02, and Game.Update multiplies it back
    /// into 20 ms.
    /// </summary>
    public const int FrameMilliseconds = 20;

    /// <summary>
    /// Behaviours whose Start has been called, so each gets Start once; Start clears the set for a
    /// new run.
    /// </summary>
    private static readonly HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();

    public static void Start(RuntimePlatform platform, bool levelTest)
    {
        Application.platform = platform;
        // Quit and input flags are reset so nothing left from an earlier run reaches the first
        // frame.
        Application.quitRequested = false;
        Input.mouseHeld = Input.mousePressed = false;
        Input.keyPressed = KeyCode.None;
        Started.Clear();
        // The scene builders must be registered before LoadLevel looks up Main by name.
        Scenes.Register(levelTest);
        Application.LoadLevel(Scenes.Main);
    }

    /// <summary>
    /// Starts the behaviours that are new, updates every active one, then ends the frame's
    /// presses.
    /// </summary>
    public static void Frame()
    {
        Time.deltaTime = FrameMilliseconds / 1000f;
        // The list is taken once per frame, so an object made during this frame's Start or Update
        // calls is first started in the next frame.
        Object[] behaviours = Object.FindObjectsOfType(typeof(MonoBehaviour));
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // Every new behaviour is started before any Update runs, so an Update can rely on all
            // behaviours found this frame having run Start.
            if (Started.Add(behaviour))
                Call(behaviour, "Start");
        }
        foreach (MonoBehaviour behaviour in behaviours)
        {
            // An earlier Start or Update can destroy or deactivate an object, so each is checked
            // again just before its Update.
            if (behaviour && behaviour.gameObject.active)
                Call(behaviour, "Update");
        }
        // Presses last one frame; mouseHeld stays set until a release command.
        Input.mousePressed = false;
        Input.keyPressed = KeyCode.None;
    }

    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;

        switch (words[0])
        {
            case "wait":
                // One frame per 20 ms started: wait 50 runs frames at 0, 20 and 40, so three; wait
                // 0 runs none.
                for (int ms = 0; ms < int.Parse(words[1]); ms += FrameMilliseconds)
                    Frame();
                break;
            case "click":
                // The optional third word picks among objects of the same name, counted from 1.
                Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                break;
            case "press":
                // Press sets both flags and moves the mouse in the same frame, so it is a drag
                // that begins a hold.
                Input.mouseHeld = Input.mousePressed = true;
                Drag(words);
                break;
            case "drag":
                Drag(words);
                break;
            case "release":
                Input.mouseHeld = false;
                Frame();
                break;
            case "key":
                // The word must be a KeyCode name, such as Escape; the key is down for the next
                // frame only.
                Input.keyPressed = (KeyCode)Enum.Parse(typeof(KeyCode), words[1]);
                Frame();
                break;
            case "hit":
                Collide(words, "OnCollisionEnter");
                break;
            case "part":
                Collide(words, "OnCollisionExit");
                break;
            case "trigger":
                // Only the first object receives OnTriggerEnter, with the second object's
                // collider.
                GameObject a = Find(words[1], 1), b = Find(words[2], 1);
                if (a != null && b != null)
                    a.SendMessage("OnTriggerEnter", b.collider);
                Frame();
                break;
            case "look":
                Look();
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// The n-th active object of that name, in scene order; it says so when there is none.
    /// </summary>
    public static GameObject Find(string name, int n)
    {
        foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
        {
            // n counts down on each match, so n = 2 returns the second match; an n of 0 or less
            // never reaches zero and ends in the message.
            if (go.name == name && --n == 0)
                return go;
        }
        Console.WriteLine("no active object " + name);
        return null;
    }

    /// <summary>
    /// The centre of a GUI texture, or where the object's position falls on screen.
    /// </summary>
    public static Vector3 ScreenPosition(GameObject go)
    {
        if (go.guiTexture == null)
            return Camera.mainCamera.WorldToScreenPoint(go.transform.position);

        Rect r = go.guiTexture.GetScreenRect();
        // For a rect at x 100 with width 200 the centre x is 200.
        return new Vector3(r.x + r.width / 2, r.y + r.height / 2, 0);
    }

    private static void Click(string name, int n)
    {
        GameObject target = Find(name, n);
        if (target == null)
            return;

        // The position is set before OnMouseDown so handlers that read Input.mousePosition see the
        // target's point.
        Input.mousePosition = ScreenPosition(target);
        Input.mouseHeld = Input.mousePressed = true;
        target.SendMessage("OnMouseDown");
        Frame();

        Input.mouseHeld = false;
        // The OnMouseDown handler or the frame may have destroyed or hidden the target; then
        // OnMouseUp is not sent.
        if (target && target.active)
            target.SendMessage("OnMouseUp");
        Frame();
    }

    private static void Drag(string[] words)
    {
        Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
        Frame();
    }

    private static void Collide(string[] words, string message)
    {
        GameObject a = Find(words[1], 1), b = Find(words[2], 1);
        if (a != null && b != null)
        {
            // The force points up, 3 by default; hit A B 5 gives (0, 5, 0). Both objects get the
            // same force, each with a Collision naming the other.
            Vector3 force = Vector3.up * (words.Length > 3 ? Number(words[3]) : 3);
            a.SendMessage(message, new Collision { gameObject = b, impactForceSum = force });
            b.SendMessage(message, new Collision { gameObject = a, impactForceSum = force });
        }
        Frame();
    }

    /// <summary>
    /// Prints the screen stack, top first, then each active object that shows something.
    /// </summary>
    private static void Look()
    {
        Console.WriteLine("screens: " + string.Join(" ", ScreenNames()));

        foreach (GameObject go in Object.FindObjectsOfType(typeof(GameObject)))
        {
            TextMesh text = go.GetComponent<TextMesh>();
            if (go.renderer == null && go.guiTexture == null && text == null)
                continue;

            Vector3 p = ScreenPosition(go);
            // Coordinates are rounded to whole pixels in the invariant culture; an object with a
            // TextMesh adds its text in quotes.
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} {1:F0} {2:F0}{3}", go.name, p.x, p.y,
                                            text != null ? " \"" + text.text + "\"" : ""));
        }
    }

    /// <summary>
    /// The type names of the screen stack, top first.
    /// </summary>
    public static List<string> ScreenNames()
    {
        // Reads ScreenStack's private _screens field by reflection, so this depends on that
        // instance field keeping its name and being enumerable.
        var screens = (IEnumerable)typeof(ScreenStack).GetField("_screens", BindingFlags.Instance | BindingFlags.NonPublic)
                                                       .GetValue(Game.ScreenStack);
        var names = new List<string>();
        foreach (object screen in screens)
            names.Add(screen.GetType().Name);
        return names;
    }

    private static float Number(string word)
    {
        // The invariant culture makes 1.5 parse the same way in every locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Call(MonoBehaviour behaviour, string method)
    {
        // Only a parameterless method is taken; a behaviour without one is skipped.
        MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                                                     null, Type.EmptyTypes, null);
        if (m != null)
            m.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
    }
}
