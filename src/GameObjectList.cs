using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Dynamic collection of GameObjects that sets up a listener to delete a GameObject if it gets destroyed.
/// Also provides comfortable means to remove a GameObject.
/// </summary>
public class GameObjectList : List<GameObject>
{

    #region Public removal

    /// <summary>
    /// Destroying the object fires OnDisable, and Release then removes it from the list.
    /// </summary>
    public new void Remove(GameObject go)
    {
        GameObject.DestroyImmediate(go);
    }

    public new void RemoveAt(int index)
    {
        GameObject.DestroyImmediate(this[index]);
    }

    #endregion

    #region Listeners

    private void Release(GameObject go, EUnityEvent eUnityEvent, System.EventArgs args)
    {
        base.Remove(go);
    }

    #endregion

    #region List Overrides
    new public void Add(GameObject go)
    {
        UnityObjectComponent.SubscribeToEvent(EUnityEvent.OnDisable, Release, go);
        base.Add(go);
    }

    /// <summary>
    /// Runs backwards because each destroy removes its entry through Release while the loop is
    /// still going.
    /// </summary>
    public new void Clear()
    {
        for (int i = Count - 1; i >= 0; i--)
            GameObject.DestroyImmediate(this[i]);
    }
    #endregion
}
