using System.Collections.Generic;
using Bomba.Achievements;
using UnityEngine;

/// <summary>
/// The MonoBehaviour that the engine starts: it owns the screen stack and looks up scene objects.
/// </summary>
public class Game : MonoBehaviour
{
    #region Inspector

    /// <summary>
    /// Plays the level already in the open scene under LevelRoot, and records no progress.
    /// </summary>
    public bool LevelTestMode;

    /// <summary>
    /// The store page of the full version.
    /// </summary>
    public string FullVersionUrl;

    #endregion

    #region Members

    private static List<GameObject> _objects = new List<GameObject>();
    private static string _fullVersionUrl;

    #endregion

    #region Properties

    public static ScreenStack ScreenStack { get; private set; }

    public static bool LevelTest { get; private set; }

    public static bool GCAvailable { get { return GameCenterManager.IsPlayerAuthenticated; } }

    #endregion

    #region Unity messages

    private void Start()
    {
        LevelTest = LevelTestMode;
        _fullVersionUrl = FullVersionUrl;
        RefreshObjectList(true);

        ScreenStack = new ScreenStack();
        ScreenStack.Next(new Loading(ScreenStack));
    }

    /// <summary>
    /// Every timer of the game counts milliseconds.
    /// </summary>
    private void Update()
    {
        float dt = Time.deltaTime * 1000;
        ScreenStack.Update(dt);
        AchievementCenter.Update(dt);
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Finds inactive objects too. Where several share the name, the one nearest the root wins,
    /// so a screen is found before a button named like it.
    /// </summary>
    public static GameObject Find(string name)
    {
        GameObject found = null;
        foreach (GameObject go in _objects)
        {
            if (go != null && go.name == name && (found == null || Depth(go) < Depth(found)))
                found = go;
        }
        return found;
    }

    /// <summary>
    /// Rebuilds the lookup list from every object in the scene, or only the active ones.
    /// </summary>
    public static void RefreshObjectList(bool includeInactive)
    {
        Object[] objects = includeInactive
                               ? Resources.FindObjectsOfTypeAll(typeof(GameObject))
                               : FindObjectsOfType(typeof(GameObject));

        _objects = new List<GameObject>();
        foreach (Object o in objects)
            _objects.Add((GameObject)o);
    }

    public static void PurchaseGame()
    {
        Application.OpenURL(_fullVersionUrl);
    }

    #endregion

    #region Private methods

    private static int Depth(GameObject go)
    {
        int depth = 0;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
            depth++;
        return depth;
    }

    #endregion
}
