/*
 * Bomb with a countdown: its child count sets the starting seconds, Bang arms it and snaps it to
 * its wanted position, and Update counts down, showing one digit child for the current second,
 * then fires the base bang once the timer drops below zero.
 */
using System.Collections.Generic;
using UnityEngine;

class TimeBomb : Bomb
{
    // Methods

    public TimeBomb(GameObject gameObject) : base(gameObject)
    {
        // one child per remaining second, plus the bomb body
        Time = _gameObject.transform.childCount - 1;
    }

    public override void Bang()
    {
        if (!IsPlaced)
            return;

        _gameObject.transform.position = _wantedPos;
        _counting = true;
        // Rewrites the timer to whole seconds, so 2500 becomes 3000.
        _timer = Time * 1000;
    }

    public override void Update(float dt)
    {
        base.Update(dt);

        if (!IsActive)
            return;

        if (_counting)
        {
            _timer -= dt;
            RefreshTime();

            if (_timer < 0)
            {
                base.Bang();
                Sound.PlaySound("SmallExplosion", _gameObject.transform);
            }
        }
    }

    private void RefreshTime()
    {
        // only show the digit for the current second
        for (int i = 0; i < _gameObject.transform.childCount; i++)
        {
            bool visible = i == Time - 1;
            _gameObject.transform.GetChild(i).gameObject.SetActiveRecursively(visible);
        }
    }

    // Properties

    public int Time
    {
        // Rounds up: 2500 gives 3, 2000 gives 2, 10 gives 1, and 0 or a small negative value gives
        // 0.
        get { return (int)(_timer / 1000.0f + 0.99f); }
        set
        {
            _timer = value * 1000;
            RefreshTime();
        }
    }

    // Members

    private float _timer;
    private bool _counting;
    private List<GameObject> _blocks;
    private PowerBall _powerBall;
}
