/*
 * Base for wrappers around a GameObject cloned from a prefab. The prefab is either passed in or
 * loaded from Resources under "Prefabs/" plus PrefabName, which is the class name by default. Each
 * constructor passes the clone to InternalInitialize, and the position overload moves the clone
 * after the parameterless constructor has built it.
 */
using System.IO;
using UnityEngine;

public abstract class PrefabUnityObject : UnityObject
{

    #region Constructor multiple ways

    public PrefabUnityObject(Object prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go == null)
        {
            // "as GameObject" yields null when the prefab is another Object type, such as a
            // component, so that case is reported here.
            throw new System.NullReferenceException("GameObject did not instantiate from prefab correctly.");
        }
        InternalInitialize(go);
    }

    public PrefabUnityObject()
    {
        // set gameObject to prefab based on class name first
        string fileName = "Prefabs/" + PrefabName;
        Object prefab = Resources.Load(fileName);
        if (prefab == null)
        {
            throw new FileNotFoundException("Prefab not found at " + fileName);
        }

        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go == null)
        {
            throw new System.NullReferenceException("GameObject did not instantiate from prefab correctly.");
        }
        InternalInitialize(go);
    }

    public PrefabUnityObject(Vector3 position) : this()
    {
        _gameObject.transform.position = position;
    }
    #endregion

    #region Properties

    protected virtual string PrefabName { get { return GetType().Name; } }

    #endregion
}
