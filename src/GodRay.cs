/*
 * Pulses a god ray's alpha on a slow sine, with each ray's phase offset by 130 × its index.
 */
using System;
using UnityEngine;

class GodRay : SceneUnityObject
{
    private const float Speed = 0.0008f;
    private float _timer;

    public GodRay(GameObject godRay, int which) : base(godRay)
    {
        _timer = which*130;
    }

    public override void Update(float dt)
    {
        _timer += dt*Speed;
        // sin × 0.75 + 0.5 spans -0.25 to 1.25. The next line caps it at 1, but negative values
        // pass through.
        var alpha = (float) Math.Sin(_timer)*0.75f + 0.5f;
        if (alpha > 1.0f) alpha = 1.0f;
        var col = new Color(1, 1, 1, alpha);
        _gameObject.renderer.material.color = col;
    }
}
