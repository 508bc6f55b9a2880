/*
 * A pre-placed bomb that counts as placed from the start and explodes through the base Bang when
 * the scene detonates. It unhooks its scene events on detonation or level unload, and its target
 * follows its own transform.
 */
using UnityEngine;

public class FixedBomb : Bomb
{
    public FixedBomb(GameObject gameObject)
            : base(gameObject)
    {
        IsPlaced = true;
        Scene.Detonated += LocalBang;
        Scene.LevelUnloaded += Unsubscribe;
    }

    private void LocalBang()
    {
        Unsubscribe();
        base.Bang();
    }

    private void Unsubscribe()
    {
        Scene.Detonated -= LocalBang;
        Scene.LevelUnloaded -= Unsubscribe;
    }

    public override void Update(float dt)
    {
        _wantedPos = _gameObject.transform.position;
    }
}
