/*
 * Slides a rigidbody back and forth along a fixed direction about its starting position. It uses
 * speed, distance and direction copied from a MovingInfo component.
 */
using UnityEngine;

class MovingBlock : SceneUnityObject
{
    float _moveSpeed;
    Vector3 _direction;
    float _moveDist;

    float _phase = 1f;
    float _offset;

    Vector3 _original;

    public MovingBlock(GameObject gameObject) : base(gameObject)
    {
        _original = Position;

        MovingInfo mi = _gameObject.GetComponent<MovingInfo>();

        _moveSpeed = mi.MoveSpeed;

        _moveDist = mi.MoveDist;

        _direction = mi.MoveDir;
    }

    public override void Update(float dt)
    {
        _offset += dt*_moveSpeed*_phase;
        // Reverses once the offset passes MoveDist in the current direction, so travel runs
        // between about -MoveDist and +MoveDist.
        if(_offset*_phase > _moveDist)
        {
            _phase *= -1;
        }

        Vector3 pos = _original + _offset * _direction;

        _gameObject.rigidbody.MovePosition(pos);

    }
}
