/*
 * Wisp that chases the power ball, grabs it with its trail and then flies up and to the right
 * carrying it. Each frame its speed factor grows by 0.01, capped at 1 while chasing and 2 after
 * capture.
 */
using UnityEngine;

class Spirit : SceneUnityObject
{
    // Methods

    public Spirit(GameObject go) : base(go)
    {
        _powerBall = Scene.PowerBall;
        _gameObject.particleEmitter.emit = true;
        _trail = _gameObject.transform.FindChild("Trail").gameObject;
        // Detaching the trail lets it lag behind the spirit on its own path.
        _trail.transform.parent = null;
    }

    public override void Update(float dt)
    {
        Vector3 myPos = Position;

        _velocity += 0.01f;

        if (!_haveBall)
        {
            var ballPos = _powerBall.Position;

            _moveDir = Vector3.Normalize(ballPos - myPos);
            if (_velocity > 1.0f)
                _velocity = 1.0f;

            // Capture is tested against the trail, which is also the transform Possess parents the
            // ball to.
            if (Vector3.Distance(_powerBall.Position, _trail.transform.position) < 0.1f)
            {
                _haveBall = true;
                _powerBall.Possess(_trail);
                _velocity = 0.0f;
            }
        }
        else
        {
            _moveDir = Vector3.right + Vector3.up;
            if (_velocity > 2.0f)
                _velocity = 2.0f;
        }


        Vector3 target = myPos + _moveDir * _moveSpeed * _velocity * dt;
        _gameObject.transform.position = target;

        // The trail closes 0.003 * dt of the gap each frame, for example 4.8 percent when dt is
        // 16.
        _trail.transform.position += (target - _trail.transform.position) * 0.003f * dt;
    }

    // Members

    private GameObject _trail;
    private float _velocity;
    private float _moveSpeed = 0.005f;
    private Vector3 _moveDir;
    private PowerBall _powerBall;
    private bool _haveBall;
}
