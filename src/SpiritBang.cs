/*
 * Spirit burst that, once Bang is called, waits LeaveTime, then leaves its parent hierarchy and
 * grows, turns, fades and drifts toward (0, 5, 0) each frame. After twice LeaveTime, it detonates
 * the scene's bombs and pushes every rigidbody, and past EndTime it resets the scene unless the
 * scene is winning.
 */
using UnityEngine;

class SpiritBang : SceneUnityObject
{
    // Methods

    public SpiritBang(GameObject go) : base(go)
    {
        // Stays hidden until the LeaveTime delay in Update has passed.
        _gameObject.active = false;
    }

    public void Bang()
    {
        _banging = true;
        _head = _gameObject.transform.parent.FindChild("Head").gameObject;
        Sound.PlaySound("Spirit", _gameObject.transform);
    }

    public override void Update(float dt)
    {
        if (!_banging)
            return;

        _timer += dt;

        // delay initial bang
        if (_timer < LeaveTime)
            return;

        // kill spirit
        if (_timer > EndTime && !Scene.Winning)
        {
            Scene.Reset();
            return;
        }

        // free form
        if (_timer > LeaveTime && !_floating)
        {
            _gameObject.active = true;
            Scene.DynamicToggle(false);
            // Reparenting to the parent's grandparent frees the burst from the head's hierarchy,
            // and it starts 2 units toward -z from the head.
            _gameObject.transform.parent = _gameObject.transform.parent.parent.parent;
            _gameObject.transform.position = _head.transform.position + Vector3.back * 2;

            _floating = true;
        }

        // expand
        _gameObject.transform.localScale += Vector3.one * ExpandSpeed * MasterSpeed;

        // rotate
        _angle += (90 - _angle) * RotateSpeed * MasterSpeed;
        _gameObject.transform.rotation = Quaternion.Euler(_angle, 90, -90);

        // fade
        var col = _gameObject.renderer.material.GetColor("_TintColor");
        col.a -= 0.002f;
        _gameObject.renderer.material.SetColor("_TintColor", col);

        var move = new Vector3(0, 5, 0) - _gameObject.transform.position;
        _gameObject.transform.position += move * MoveSpeed * MasterSpeed;

        // This fires on every frame after 1280, not just once.
        if (_timer > LeaveTime * 2)
        {
            Scene.DetonateBombs();
            ApplyForce();
        }
    }

    private static void ApplyForce()
    {
        foreach (GameObject obj in Object.FindObjectsOfType(typeof(GameObject)))
        {
            var rb = obj.rigidbody;
            if (rb == null)
            {
                continue;
            }
            // A force of 30 from the world origin, reaching bodies within 20 units.
            rb.AddExplosionForce(BangForce, Vector3.zero, BangRadius);
        }
    }

    // Members

    private bool _banging;
    private bool _floating;
    private float _timer;
    private GameObject _head;
    private float _angle = 45;

    // Constants

    private const float LeaveTime = 640;
    private const float EndTime = 3840;
    private const float ExpandSpeed = 0.2f;
    private const float AlphaSpeed = 0.02f;
    private const float MoveSpeed = 0.05f;
    private const float RotateSpeed = 0.3f;
    private const float MasterSpeed = 0.1f;

    private const float BangTime = 640;
    private const float BangForce = 30;
    private const float BangRadius = 20;
}
