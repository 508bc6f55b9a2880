/*
 * Drifts an object along x at a speed set by its scale, and mirrors it to the opposite x once it
 * is off-screen and moving away from the centre.
 */
using UnityEngine;

class Cloud : SceneUnityObject
{
    private const float ScaleToDepth = 12.0f;
    protected float MoveSpeed = 0.0003f;

    public Cloud(GameObject cloud) : base(cloud)
    {
        // The speed ends up as 0.0003 × scale.x / 12. For example, scale 6 gives depth 2 and a
        // speed of 0.00015.
        var depth = ScaleToDepth/_gameObject.transform.localScale.x;
        MoveSpeed *= 1.0f/depth;
    }

    public override void Update(float dt)
    {
        _gameObject.transform.position += Vector3.right*MoveSpeed*dt;
        if (!(_gameObject.renderer.isVisible))
        {
            // Only wraps when x has the same sign as the motion. A cloud that is off-screen but
            // heading back inward is left alone.
            if (Mathf.Sign(Position.x) == Mathf.Sign(MoveSpeed))
                _gameObject.transform.position = new Vector3(-Position.x, Position.y, Position.z);
        }
    }
}
