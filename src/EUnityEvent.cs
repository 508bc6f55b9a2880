/// <summary>
/// The Unity messages that UnityObjectComponent passes on to its subscribers.
/// </summary>
public enum EUnityEvent
{
    OnMouseDown,
    OnMouseUp,
    OnMouseEnter,
    OnMouseExit,
    OnTouchDown,
    OnTouchUp,
    OnTouchEnter,
    OnTouchExit,
    OnCollisionEnter,
    OnCollisionExit,
    OnTriggerEnter,
    OnDisable
}
