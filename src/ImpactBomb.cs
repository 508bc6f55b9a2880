/*
 * A bomb that goes off on contact once the scene has detonated, not on detonation itself.
 * Detonation enables its collider, wakes every rigidbody under the level root and starts a
 * countdown. When the countdown ends, Update attaches Trigger to trigger-enter events. Trigger
 * runs the base explosion, then clears the touching body's motion (or its parent's body) and
 * pushes it away from the bomb, angled against its previous heading.
 */
using UnityEngine;

public class ImpactBomb : Bomb
{
    private const float Radius = 0.8f, ForceThreshold = 2;
    private const int TriggerDelay = 3;

    private bool _detonated;
    private int _needTrigger;

    public ImpactBomb(GameObject gameObject)
            : base(gameObject)
    {
        Scene.Detonated += MakeSolid;
    }

    private void MakeSolid()
    {
        _gameObject.GetComponent<Collider>().enabled = true;
        WakeUp(Scene.LevelRoot.transform);

        // The delay counts Update calls, not time. With 3, Trigger is attached on the third Update
        // after detonation.
        _needTrigger = TriggerDelay;
    }

    private void WakeUp(Transform transform)
    {
        foreach (Transform child in transform)
        {
            WakeUp(child);

            var rb = child.GetComponent<Rigidbody>();
            if (rb != null)
            {
                rb.WakeUp();
            }
        }
    }

    private void Trigger(UnityObject unityobj, System.EventArgs args)
    {
        Sound.PlaySound("SmallExplosion", _gameObject.transform);

        base.Bang();
       
        ColliderArgs colliderArgs = args as ColliderArgs;
        
        var rbody = colliderArgs.Collider.rigidbody;

        if (rbody == null)
            rbody = colliderArgs.Collider.transform.parent.gameObject.rigidbody;

        if (rbody == null)
            return;
       
        if (rbody.isKinematic)
        {
            return;
        }

        rbody.isKinematic = true;
        rbody.isKinematic = false;

        Vector3 prevVel = rbody.velocity.normalized;        
        Vector3 wantDir = ( colliderArgs.Collider.transform.position - Position).normalized;      
        // Subtracting the old heading angles the push against the body's earlier motion. E.g. for
        // a body at +x moving toward the bomb along -x, (1,0,0) - (-1,0,0) normalizes to (1,0,0),
        // straight back out. A body already moving directly away gives a zero vector and no push.
        Vector3 blastDir = (wantDir - prevVel).normalized;

        rbody.velocity = Vector3.zero;
        rbody.angularVelocity = Vector3.zero;

        rbody.AddForce(blastDir*Force);

        Debug.Log("speed " + prevVel + " dir " + wantDir + " blast dir " + blastDir + " new vel " + rbody.velocity);
    }



    /// <summary>
    /// Only snaps to the target position, so the explosion waits for Trigger instead of happening
    /// when Bang is called.
    /// </summary>
    public override void Bang()
    {
        _gameObject.transform.position = _wantedPos;
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        if (_needTrigger > 0)
        {
            _needTrigger--;

            if (_needTrigger == 0)
            {
                OnTriggerEnter += Trigger;
            }
        }
    }

    public override void Dispose()
    {
        base.Dispose();

        Scene.Detonated -= MakeSolid;
    }
}
