// Stand-in for Unity's runtime services: input and time (both set by the start program), the
// 800x480 screen, PlayerPrefs kept in memory, logging, the application with the scenes that the
// start program registers, and the assets that Resources loads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None, Escape, M, Menu }

    public enum RuntimePlatform { IPhonePlayer, Android }

    public struct Touch
    {
        public Vector2 position;
    }

    public struct NetworkMessageInfo { }

    public class BitStream { }

    public class AsyncOperation
    {
        public bool isDone { get { return true; } }
    }

    /// <summary>
    /// The start program sets the mouse and the key of the current frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        public static bool mousePressed;
        public static KeyCode keyPressed;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mousePressed;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key == keyPressed;
        }
    }

    public static class Time
    {
        public static float deltaTime = 0.02f;
    }

    public static class Screen
    {
        public static int width { get { return 800; } }
        public static int height { get { return 480; } }
    }

    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> Ints = new Dictionary<string, int>();

        public static bool HasKey(string key)
        {
            return Ints.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            int value;
            Ints.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
        }

        public static void DeleteAll()
        {
            Ints.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;

        /// <summary>
        /// The start program registers how each scene is built, and ends once Quit is called.
        /// </summary>
        public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
        public static bool quitRequested;

        public static void Quit()
        {
            quitRequested = true;
        }

        /// <summary>
        /// Destroys the open scene and builds the named one.
        /// </summary>
        public static void LoadLevel(string name)
        {
            foreach (GameObject go in GameObject.scene.ToArray())
                Object.DestroyImmediate(go);
            levels[name]();
        }

        /// <summary>
        /// Builds the named scene beside the open one; the load is done at once.
        /// </summary>
        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            levels[name]();
            return new AsyncOperation();
        }

        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, Object> Assets = new Dictionary<string, Object>();

        /// <summary>
        /// Registers an asset under its path; a game object leaves the scene to become a prefab.
        /// </summary>
        public static void Register(string path, Object asset)
        {
            Assets[path] = asset;
            GameObject go = asset as GameObject;
            if (!ReferenceEquals(go, null))
                go.MakeAsset();
        }

        public static Object Load(string path)
        {
            Object asset;
            Assets.TryGetValue(path, out asset);
            return asset;
        }

        /// <summary>
        /// Every object of the type in the scene, active or not.
        /// </summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            return Object.Collect(type, false);
        }
    }
}
