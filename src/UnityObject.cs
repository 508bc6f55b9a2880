/*
 * Wraps one GameObject and turns the Unity messages forwarded for it into C# events.
 * InternalInitialize stores the object and subscribes Raise to UnityObjectComponent for every
 * EUnityEvent value. Raise picks the event that matches a message and invokes it with this wrapper
 * as sender. Dispose removes the subscriptions.
 */
using System;
using UnityEngine;

/// <summary>
/// Wraps a GameObject and raises its Unity messages as events.
/// </summary>
public abstract class UnityObject
{
    #region Members

    /// <summary>
    /// Null until InternalInitialize runs, so Position, IsActive, AddChild and Dispose need that
    /// call first.
    /// </summary>
    protected GameObject _gameObject;

    #endregion

    #region Events

    public delegate void UnityObjectHandler(UnityObject unityObject, EventArgs args);

    public event UnityObjectHandler OnMouseDown;
    public event UnityObjectHandler OnMouseUp;
    public event UnityObjectHandler OnTouchDown;
    public event UnityObjectHandler OnTouchUp;
    public event UnityObjectHandler OnCollisionEnter;
    public event UnityObjectHandler OnCollisionExit;
    public event UnityObjectHandler OnTriggerEnter;
    public event UnityObjectHandler OnDisable;

    #endregion

    #region Initialization

    protected void InternalInitialize(GameObject gameObject)
    {
        _gameObject = gameObject;

        foreach (EUnityEvent eUnityEvent in Enum.GetValues(typeof(EUnityEvent)))
        {
            // All twelve values are subscribed, including ones that have no event here.
            UnityObjectComponent.SubscribeToEvent(eUnityEvent, Raise, _gameObject);
        }
    }

    private void Raise(GameObject trigger, EUnityEvent eUnityEvent, EventArgs args)
    {
        UnityObjectHandler handler = null;
        // OnMouseEnter, OnMouseExit, OnTouchEnter and OnTouchExit match no case, so handler stays
        // null and those messages are dropped.
        switch (eUnityEvent)
        {
            case EUnityEvent.OnMouseDown: handler = OnMouseDown; break;
            case EUnityEvent.OnMouseUp: handler = OnMouseUp; break;
            case EUnityEvent.OnTouchDown: handler = OnTouchDown; break;
            case EUnityEvent.OnTouchUp: handler = OnTouchUp; break;
            case EUnityEvent.OnCollisionEnter: handler = OnCollisionEnter; break;
            case EUnityEvent.OnCollisionExit: handler = OnCollisionExit; break;
            case EUnityEvent.OnTriggerEnter: handler = OnTriggerEnter; break;
            case EUnityEvent.OnDisable: handler = OnDisable; break;
        }

        // With no subscriber the event field is null, and the message is ignored.
        if (handler != null)
            handler(this, args);
    }

    #endregion

    #region Properties

    public Vector3 Position { get { return _gameObject.transform.position; } }

    public bool IsActive { get { return _gameObject.active; } }

    #endregion

    #region Public methods

    public void AddChild(GameObject child)
    {
        child.transform.parent = _gameObject.transform;
    }

    public virtual void Update(float dt)
    {
    }

    /// <summary>
    /// Stops the events; the GameObject itself belongs to its scene.
    /// </summary>
    public virtual void Dispose()
    {
        UnityObjectComponent.UnsubscribeAll(_gameObject);
    }

    #endregion
}
