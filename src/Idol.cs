/*
 * An idol breaks when a collision's summed impact force exceeds 2 or when its velocity changes by
 * more than 5 between updates. Breaking detaches its rigidbody children as loose pieces and
 * deactivates the idol. It also plays the spirit effect unless PowerBall.Blown is set, and adds to
 * a persistent break count. After breaking, Update only drives the spirit effect.
 */
using System.Collections.Generic;
using Bomba.Achievements;
using UnityEngine;

public class Idol : SceneUnityObject
{
    private const float VelocityThreshold = 5f;
    private const float ForceThreshold = 2f;

    private const string IdolBreakTag = "IdolBreaks";

    public bool Broken { get; private set; }

    private Vector3 oldVelocity;
    private SpiritBang _spirit;

    public Idol(GameObject go) : base(go)
    {
        OnCollisionEnter += Collision;
        var spirit = _gameObject.transform.FindChild("SpiritBang");
        _spirit = new SpiritBang(spirit.gameObject);
    }

    /// <summary>
    /// Set once FreeFall is reported, so each idol reports it at most once.
    /// </summary>
    private bool _freeFall = false;

    private void Collision(UnityObject unityObj, System.EventArgs args)
    {
        var collision = args as CollisionArgs;

        float mag = collision.CollisionInfo.impactForceSum.magnitude;

        if (mag > ForceThreshold)
        {
            Break();
        }
    }

    public override void Update(float dt)
    {
        if (Broken)
        {
            _spirit.Update(dt);
            return;
        }

        Vector3 velocity = _gameObject.rigidbody.velocity;

        // Catches sudden jolts that come without a strong enough collision. oldVelocity starts at
        // zero, so an idol already moving faster than 5 on its first update breaks.
        if (Vector3.Distance(velocity, oldVelocity) > VelocityThreshold)
        {
            Break();
        }

        oldVelocity = velocity;

        // Reports FreeFall the first time the intact idol is below y = 0.
        if (!_freeFall)
        {
            if (Position.y < 0 && !Broken)
            {
                AchievementCenter.Completed(new FreeFall());
                _freeFall = true;
            }
        }
    }

    private void Break()
    {
        if (Broken)
        {
            return;
        }

        Broken = true;

        if (!PowerBall.Blown)
        {
            _spirit.Bang();
            Sound.PlaySound("IdolBreak", _gameObject.transform);
        }

        List<Transform> children = new List<Transform>();

        // The children are copied first because reparenting them below would change the collection
        // being enumerated.
        foreach (Transform child in _gameObject.transform)
        {
            children.Add(child);
        }

        foreach (Transform child in children)
        {
            if (child.gameObject.rigidbody == null)
            {
                continue;
            }

            child.gameObject.rigidbody.isKinematic = false;
            // Each piece inherits the idol's velocity plus a random push of 0 to 3 on each axis,
            // positive only, and the idol's spin.
            child.rigidbody.velocity = child.parent.rigidbody.velocity + new Vector3(Random.value, Random.value, Random.value)*3;
            child.rigidbody.angularVelocity = child.parent.rigidbody.angularVelocity;
            // Moving each piece up to the idol's parent keeps it active after the idol is
            // deactivated below.
            child.parent = child.parent.parent;
        }

        _gameObject.active = false;

        //Tell the world that this is your new destructive work!


        int idolBreaks = 0;

        // The count persists in PlayerPrefs across sessions. IdolBreaks is reported only on
        // exactly the 50th break.
        if (PlayerPrefs.HasKey(IdolBreakTag))
        {
            idolBreaks = PlayerPrefs.GetInt(IdolBreakTag);
        }

        idolBreaks++;
        PlayerPrefs.SetInt(IdolBreakTag, idolBreaks);

        if (idolBreaks == 50)
        {
            AchievementCenter.Completed(new IdolBreaks());
        }

        Debug.Log("Idol broke. total breaks: " + idolBreaks);
    }
}
