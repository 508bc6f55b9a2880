/*
 * Flickers a flame's own material and its first child's material. Each alpha follows sin or cos of
 * its own timer, and each timer advances by a random fraction of dt, so the two layers pulse
 * irregularly and out of step. The object must have a child with a renderer.
 */
using UnityEngine;

class Flame : SceneUnityObject
{
    private const float Speed = 0.010f;
    private float _timer;
    private float _timer2;
    private Material flame1;
    private Material flame2;
    private float _height;

    public Flame(GameObject gameObject) : base(gameObject)
    {
        flame1 = gameObject.renderer.material;
        flame2 = gameObject.transform.GetChild(0).renderer.material;
        _height = gameObject.transform.localScale.y;
    }

    public override void Update(float dt)
    {
        _timer += Random.value*dt;
        _timer2 += Random.value*dt;
        // Maps sin onto 0 to 1. beta does the same with cos on the second timer.
        float alpha = (Mathf.Sin(_timer*Speed)*0.5f + 0.5f);
        float beta = (Mathf.Cos(_timer2*Speed)*0.5f + 0.5f);

        flame1.color = new Color(1.0f, 1.0f, 1.0f, alpha);
        flame2.color = new Color(1.0f, 1.0f, 1.0f, beta);
    }
}
