/*
 * Goal ball that detonates after resting on the power zone long enough. Collision callbacks set
 * _onPowerZone, and Update runs a three second HUD countdown that flashes the core and zone glow,
 * or resets the count once the ball has been off the zone past a bounce grace period. Detonate
 * deactivates the ball, spawns effects, pushes every rigidbody and raises Detonated. After Possess
 * strips the physics, Update only spins the core, and the static Blown flag fades the zone glow.
 */
using UnityEngine;

public class PowerBall : SceneUnityObject
{
    // Methods

    public PowerBall() : base(GameObject.Find("GoalBlock").transform.GetChild(0).gameObject)
    {
        OnCollisionEnter += CollisionEnter;
        OnCollisionExit += CollisionExit;
        OnDisable += Disable;

        // initially freeze the Power Ball in place
        DynamicToggle(true);

        // store a reference to the game object for the power ball's core
        _core = _gameObject.transform.GetChild(0).gameObject;

        // store a reference to the power zone
        _powerZone = GameObject.Find("PowerZoneGlow");
        SetPowerZoneAlpha(0);

        Blown = false;
    }

    public void DynamicToggle(bool freeze)
    {
        // if this ball is possessed, ignore this toggle
        if (_possessed || Free)
            return;

        _gameObject.rigidbody.isKinematic = freeze;
    }

    private void CollisionEnter(UnityObject unityObj, System.EventArgs args)
    {
        var collisionArgs = args as CollisionArgs;
        if (collisionArgs.CollisionInfo.gameObject.name == "PowerZone")
        {
            _onPowerZone = true;
        }

        // kerplunk, for people droppin' power balls
        if (collisionArgs.CollisionInfo.impactForceSum.magnitude > 2.5f &&
            Scene.HasDetonated)
        {
            Sound.PlaySound("Stone1");
        }
    }

    private void CollisionExit(UnityObject unityObj, System.EventArgs args)
    {
        var collisionArgs = args as CollisionArgs;
        if (collisionArgs.CollisionInfo.gameObject.name == "PowerZone")
        {
            _onPowerZone = false;
        }
    }

    private void Disable(UnityObject unityObj, System.EventArgs args)
    {
        HUD.Count.Hide();
    }

    public override void Update(float dt)
    {
        _coreAngle += dt * 0.02f;
        _core.transform.rotation = Quaternion.Euler(_coreAngle, 0, 0);

        // Destroyed Unity objects compare equal to null, so once the explosion reference reads as
        // null, the sparkles stop emitting.
        if (Blown && _explosion == null)
            _sparkles.particleEmitter.emit = false;

        if (_possessed)
            return;

        if (Blown)
        {
            float alphaProgress = GetPowerZoneAlpha();
            // After a blast, the glow alpha loses 1 percent of itself each frame, for example 1.0,
            // 0.99, 0.9801, so it fades toward zero without reaching it.
            float changeBy = (-alphaProgress) * 0.01f;
            SetPowerZoneAlpha(alphaProgress + changeBy);
            return;
        }

        // if the ball leaves the power zone, time before resetting the
        // power zone to full size
        if (_onPowerZone)
        {
            // reset timer so the ball doesn't disappear during a bounce
            // in midair
            _bounceTimer = 0.0f;

            _zoneTimer += Time.deltaTime;
            // Time.deltaTime is in seconds, so the HUD counts 3, 2, 1; at 1.4 seconds it shows 3 -
            // 1 = 2.
            HUD.Count.CountDown(ZoneTime - (int)_zoneTimer);

            // The value |sin(3t)| rises from 0 to 1 and back about every 1.05 seconds, driving
            // both the core grey level and the zone alpha.
            float c = Mathf.Abs(Mathf.Sin(_zoneTimer * 3.0f));
            _core.renderer.material.color = new Color(c, c, c);
            SetPowerZoneAlpha(c);
            
            // ZoneTime is 3, so detonation happens on the first frame past three seconds of zone
            // time; short hops off do not reset it.
            if (_zoneTimer > ZoneTime)
            {
                Detonate();
            }

        }
        else
        {
            _bounceTimer += dt;
            // Leaving the zone resets the countdown only after more than 250 units of dt off it;
            // until then _zoneTimer keeps its value.
            if (_bounceTimer > 250)
            {
                _zoneTimer = 0;
                HUD.Count.Hide();
                SetPowerZoneAlpha(0);
            }
        }

        if (!_onPowerZone && Mathf.Abs(_gameObject.rigidbody.velocity.x) < 0.5f)
        {
            StoppedOffZone = true;
        }
        else
        {
            StoppedOffZone = false;
        }
    }

    private float GetPowerZoneAlpha()
    {
        return _powerZone.renderer.material.color.a;
    }

    private void SetPowerZoneAlpha(float f)
    {
        var c = _powerZone.renderer.material.color;
        c.a = f;
        _powerZone.renderer.material.color = c;
    }

    public void AddExplosiveForce(float force, Vector3 position, float range)
    {
        _gameObject.rigidbody.AddExplosionForce(force, position, range);
    }

    public void AddForce(Vector3 force)
    {
        _gameObject.rigidbody.AddForce(force);
    }

    public void Possess(GameObject spirit)
    {
        _possessed = true;

        // remove physics such that things can't get in its way
        Object.Destroy(_gameObject.rigidbody);
        Object.Destroy(_gameObject.collider);

        _gameObject.transform.parent = spirit.transform;

        _onPowerZone = false;
        _zoneTimer = 0.0f;
        HUD.Count.Hide();

        StoppedOffZone = true;
    }

    private void Detonate()
    {
		// disable this object as it still sends off-screen events
        _gameObject.SetActiveRecursively(false);
		
        HUD.Count.Hide();

        Blown = true;
        
        // instantiate the explosion
        _explosion = Object.Instantiate(Resources.Load("Prefabs/Explosions/LargeExplosion")) as GameObject;
        // The ball's screen point is kept, but its depth is set to -cameraZ - 3; for example, a
        // camera at z = -10 gives depth 7, which places the effect on the camera-to-ball line
        // three units nearer than the z = 0 plane when the camera faces +z.
        Vector3 pos = Camera.mainCamera.WorldToScreenPoint(Position);
        pos.z = -Camera.mainCamera.transform.position.z - 3;
        pos = Camera.mainCamera.ScreenToWorldPoint(pos);
        _explosion.transform.position = pos;
        _explosion.active = true;
        // kick start the particle system
        _explosion.particleEmitter.emit = true;

        _smoke = Object.Instantiate(Resources.Load("Prefabs/Explosions/Smoke")) as GameObject;
        _smoke.transform.position = _gameObject.transform.position + Vector3.back * 2.0f;
        _smoke.active = true;
        _smoke.particleEmitter.emit = true;

        _sparkles = Object.Instantiate(Resources.Load("Prefabs/Explosions/Sparkles")) as GameObject;
        _sparkles.active = true;
        _sparkles.particleEmitter.emit = true;
        _sparkles.transform.parent = _gameObject.transform;

        var debris = Object.Instantiate(Resources.Load("Prefabs/Explosions/Debris")) as GameObject;
        debris.transform.position = _gameObject.transform.position + Vector3.up * 0.25f;
        debris.transform.parent = _gameObject.transform;

        // KAPOWW goes the weiner
        foreach (GameObject obj in Object.FindObjectsOfType(typeof(GameObject)))
        {
            var rb = obj.rigidbody;
            if (rb == null)
            {
                continue;
            }
            // Each rigidbody found gets a force of 3000 pushing it away from the ball, fading over
            // a radius of 12000.
            rb.AddExplosionForce(3000.0f, Position, 12000.0f);
        }
        Sound.PlaySound("LargeExplosion", _gameObject.transform);

        // Kill off any phantom shadows
        for (var shadow = GameObject.Find("FakeShadow"); shadow != null; shadow = GameObject.Find("FakeShadow"))
        {
            shadow.active = false;
        }

        if (Detonated != null)
        {
            Detonated(this);
        }
    }

    // Events

    public delegate void DetonatedHandler(PowerBall powerBall);

    public event DetonatedHandler Detonated;

    // Properties

    public bool StoppedOffZone { get; set; }

    public bool IsBouncy
    {
        get { return _gameObject.collider.material.bounciness > 0; }
    }

    /// <summary>
    /// Static, so it is shared by every PowerBall; each constructor clears it.
    /// </summary>
    public static bool Blown { get; private set; }

    public bool Free { get { return _gameObject.name == "PowerBallFree"; } }

    // Members

    private const int ZoneTime = 3;
    private const float Force = 1500.0f;
    private const float Range = 3.0f;
    private const string Name = "GoalBlock";

    // state
    private bool _possessed;
    private bool _onPowerZone;
    private float _zoneTimer;
    private GameObject _core;
    private GameObject _powerZone;
    private float _coreAngle;
    private float _bounceTimer;
    private GameObject _smoke;
    private GameObject _sparkles;
    private GameObject _explosion;
}
