using System.Collections.Generic;

/// <summary>
/// A list of UnityObjects that updates them together and disposes them when cleared.
/// </summary>
public class UnityObjectList<T> : List<T> where T : UnityObject
{
    /// <summary>
    /// Runs by index, because an update may clear and refill the list (a spirit restarting the
    /// level does).
    /// </summary>
    public void Update(float dt)
    {
        for (int i = 0; i < Count; i++)
            this[i].Update(dt);
    }

    public new void Clear()
    {
        foreach (T item in this)
            item.Dispose();
        base.Clear();
    }
}
