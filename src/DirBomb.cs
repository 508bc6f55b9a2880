/*
 * A directional bomb that spawns two explosion effects, the second one unit along the object's
 * local right axis. It pushes each active rigidbody mostly in that direction. Every body gets a
 * tenth of its angle-scaled force as a radial blast of range 3. The other nine tenths come as a
 * straight push that fades linearly to zero at four units; e.g. at distance 2 that push is halved.
 */
using UnityEngine;

internal class DirBomb : Bomb
{
    private const float ExplosionOffset = 1f;
    protected new const float Force = 550;

    public DirBomb(GameObject gameObject) : base(gameObject)
    {
    }

    public override void Bang()
    {
        if (!IsPlaced)
        {
            return;
        }

        SetExplosion(Vector3.zero);
        SetExplosion(Direction*ExplosionOffset);

        _gameObject.SetActiveRecursively(false);

        foreach (GameObject obj in Object.FindObjectsOfType(typeof (GameObject)))
        {
            if (obj.rigidbody == null)
            {
                continue;
            }

            float force = CalcForce(obj.transform.position);

            obj.rigidbody.AddExplosionForce(force*0.1f, Position, Range);

            float distance = Vector3.Distance(Position, obj.transform.position);
            const float falloffDist = 4f;
            force = Mathf.Lerp(force, 0, Mathf.Min(distance/falloffDist, 1));

            obj.rigidbody.AddForce(Direction*force*0.9f, ForceMode.Force);
        }
    }

    private float CalcForce(Vector3 blockPos)
    {
        // Calculation of cosine of the angle between forward and blockposition.
        Vector3 vec = (blockPos - Position).normalized;
        // Scales Force (550 here, hiding the base 700) by the cosine between the blast direction
        // and the body's bearing. A body straight ahead gets 550, one at 60 degrees gets 275, and
        // any body behind is clamped to 0.
        float force = Force*Vector3.Dot(Direction, vec);

        if (force < 0)
        {
            force = 0;
        }

        return force;
    }

    private Vector3 Direction
    {
        get { return _gameObject.transform.right; }
    }
}
