/*
 * Base for wrappers around an object that already exists in the scene. The object is given
 * directly, or found by ObjectName (the class name by default), by a child index under that
 * object, or by an explicit name. Each lookup that finds nothing throws NullReferenceException
 * naming the object, and the found object goes to InternalInitialize.
 */
using System;
using UnityEngine;

public abstract class SceneUnityObject : UnityObject
{
    #region Constructor multiple ways

    public SceneUnityObject(GameObject gameObject)
    {
        InternalInitialize(gameObject);
    }

    public SceneUnityObject()
    {
        GameObject go = Game.Find(ObjectName);
        if (go == null)
        {
            throw new NullReferenceException("Could not find scene object " + ObjectName);
        }

        InternalInitialize(go);
    }

    public SceneUnityObject(int child)
    {
        GameObject go = Game.Find(ObjectName);
        if (go == null)
        {
            throw new NullReferenceException("Could not find scene object " + ObjectName);
        }

        // Picks the child by its zero-based index under the named object.
        go = go.transform.GetChild(child).gameObject;
        InternalInitialize(go);
    }

    public SceneUnityObject(string name)
    {
        GameObject go = Game.Find(name);
        if (go == null)
        {
            throw new NullReferenceException("Could not find scene object " + name);
        }

        InternalInitialize(go);
    }
    #endregion

    #region Properties

    /// <summary>
    /// The base constructors call this before the subclass constructor body runs, so an override
    /// must not depend on fields that body sets.
    /// </summary>
    protected virtual string ObjectName { get { return GetType().Name; } }

    #endregion
}
