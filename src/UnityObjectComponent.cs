/*
 * Relays Unity messages on a GameObject to delegates registered per event kind. SubscribeToEvent
 * attaches the component on first use and combines the new handler into that kind's dictionary
 * entry. Each message method then calls Raise, which invokes the combined delegate with the game
 * object, the event kind and the arguments. UnsubscribeAll empties the dictionary but leaves the
 * component on the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Receives Unity's messages on its GameObject and raises them to whoever subscribed.
/// </summary>
public class UnityObjectComponent : MonoBehaviour
{
    #region Members

    /// <summary>
    /// One multicast delegate per event kind; a missing key means nothing has subscribed to that
    /// kind.
    /// </summary>
    private readonly Dictionary<EUnityEvent, UnityEventHandler> _handlers = new Dictionary<EUnityEvent, UnityEventHandler>();

    #endregion

    #region Subscription

    /// <summary>
    /// Adds the component to the GameObject when it is missing.
    /// </summary>
    public static void SubscribeToEvent(EUnityEvent eUnityEvent, UnityEventHandler handler, GameObject go)
    {
        // Reusing an existing component makes repeat subscriptions on one object share a single
        // dictionary.
        var component = go.GetComponent<UnityObjectComponent>() ??
                        (UnityObjectComponent)go.AddComponent(typeof(UnityObjectComponent));

        UnityEventHandler handlers;
        // TryGetValue leaves handlers null when the key is absent, and null plus handler yields
        // the handler alone, so the first subscription needs no special case. Adding the same
        // handler twice makes it run twice.
        component._handlers.TryGetValue(eUnityEvent, out handlers);
        component._handlers[eUnityEvent] = handlers + handler;
    }

    public static void SubscribeToEvent(EUnityEvent eUnityEvent, Action action, GameObject go)
    {
        // The wrapper ignores the trigger, kind and arguments, and only UnsubscribeAll can remove
        // it.
        SubscribeToEvent(eUnityEvent, (trigger, e, args) => action(), go);
    }

    public static void UnsubscribeAll(GameObject go)
    {
        var component = go.GetComponent<UnityObjectComponent>();
        if (component != null)
            component._handlers.Clear();
    }

    #endregion

    #region Unity messages

    private void OnMouseDown() { Raise(EUnityEvent.OnMouseDown, EventArgs.Empty); }
    private void OnMouseUp() { Raise(EUnityEvent.OnMouseUp, EventArgs.Empty); }
    private void OnMouseEnter() { Raise(EUnityEvent.OnMouseEnter, EventArgs.Empty); }
    private void OnMouseExit() { Raise(EUnityEvent.OnMouseExit, EventArgs.Empty); }
    private void OnCollisionEnter(Collision collision) { Raise(EUnityEvent.OnCollisionEnter, new CollisionArgs { CollisionInfo = collision }); }
    private void OnCollisionExit(Collision collision) { Raise(EUnityEvent.OnCollisionExit, new CollisionArgs { CollisionInfo = collision }); }
    private void OnTriggerEnter(Collider other) { Raise(EUnityEvent.OnTriggerEnter, new ColliderArgs { Collider = other }); }
    private void OnDisable() { Raise(EUnityEvent.OnDisable, EventArgs.Empty); }

    private void Raise(EUnityEvent eUnityEvent, EventArgs args)
    {
        UnityEventHandler handlers;
        // The null check covers an entry whose combined delegate came out null.
        if (_handlers.TryGetValue(eUnityEvent, out handlers) && handlers != null)
            handlers(gameObject, eUnityEvent, args);
    }

    #endregion

    #region Inner

    public delegate void UnityEventHandler(GameObject trigger, EUnityEvent eUnityEvent, EventArgs args);

    #endregion
}
