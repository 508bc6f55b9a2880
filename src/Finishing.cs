/*
 * End-of-game celebration. Show hides active physics objects and spawns the title, the Complete
 * message, five idols with shadows, and a firework at each idol. Update grows the title, then the
 * delayed Complete message, rocks and bobs the idols, and fires random fireworks. After the delay,
 * a press or Menu, M or Escape calls Back three times. Fireworks live in a five-slot ring that
 * reuses the oldest slot. Show must run before Update or Die, since both use the objects Show
 * creates.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

class Finishing : IScreen
{
    private const float IdolSpacing = 1.3f;
    private const float Speed = 0.009f;
    private const float FireworksOften = 0.006f;
    private const int FireworksCount = 5;
    private const int IdolCount = 5;
    private const float TurnAmount = 25.0f;
    private const float MoveAmount = 0.15f;
    private const float MsgGrowSpeed = 0.0005f;
    private const float CompleteMsgDelay = 1000f;

    private GameObjectList _idols;
    private float _timer;
    private GameObject[] _fireworks;
    private GameObject[] _shadows;
    private int _fireworksUpto;
    private GameObject _bombaTitle;
    private GameObject _complete;
    /// <summary>
    /// With a spacing of 1.3, the idols sit at x -2.7, -1.4, -0.1, 1.2 and 2.5.
    /// </summary>
    private static readonly Vector3 IdolStartPlace = new Vector3(-2.7f, 1.436585f, 0f);

	public Finishing()
    {
        

	}

    public void Show()
    {
        _fireworks = new GameObject[FireworksCount];
        _shadows = new GameObject[IdolCount];
        _bombaTitle = Object.Instantiate(Resources.Load("Prefabs/Misc/BombaTitle")) as GameObject;
        _complete = Object.Instantiate(Resources.Load("Prefabs/Misc/Complete")) as GameObject;

        // FindObjectsOfType returns active objects, so every currently active object with a
        // rigidbody is switched off to clear the level's physics pieces from view.
        foreach (GameObject go in Object.FindObjectsOfType(typeof (GameObject)))
        {
            if (go.rigidbody == null)
                continue;

            go.active = false;
        }

        _idols = new GameObjectList();
        var idol = Resources.Load("Prefabs/Dynamic/Idol");
        var idolShadow = Resources.Load("Prefabs/Misc/IdolShadow");
        for (var i = 0; i < IdolCount; ++i)
        {
            var go = (GameObject)Object.Instantiate(idol);
            go.transform.position = IdolStartPlace + (IdolSpacing * i * Vector3.right);
            // Removing the rigidbody lets Update set the idol's position directly, without physics
            // moving it.
            Object.Destroy(go.rigidbody);
            _idols.Add(go);

            // The five opening bangs fill every slot of the firework ring exactly once.
            NewBang(go.transform.position);

            var shadow = (GameObject)Object.Instantiate(idolShadow);
            _shadows[i] = shadow;
        }

        Sound.PlaySound("Bomba", _bombaTitle.transform);
        Sound.PlayMusic("FinishMusic", _bombaTitle.transform);
    }

    public void Hide()
    {
        
    }

    public void Die()
    {
        _idols.Clear();
        Object.Destroy(_bombaTitle);
        Object.Destroy(_complete);
        foreach (var firework in _fireworks)
        {
            Object.Destroy(firework);
        }
        foreach (var shadow in _shadows)
        {
            Object.Destroy(shadow);
        }
        Sound.PlayMusic("MainMusic", _bombaTitle.transform);
    }

    public void Update(float dt)
    {
        _timer += dt;

        // make title bigger
        var newSize = Mathf.Min(_timer*MsgGrowSpeed, 1.0f);
        _bombaTitle.transform.localScale = Vector3.one * newSize;

        // The Complete message starts growing 1000 time units after the title; before that its
        // scale is zero.
        newSize = Mathf.Clamp01((_timer - CompleteMsgDelay)*MsgGrowSpeed);
        // Following the same rate, the Complete message reaches full size at timer 3000.
        _complete.transform.localScale = Vector3.one * newSize;

        // rotate idols
        for (int i = 0; i < IdolCount; ++i)
        {
            GameObject idol = _idols[i];
            // Every idol gets the same tilt, swinging up to ±25 degrees. One full swing takes
            // about 698 time units (2π / 0.009).
            idol.transform.rotation = Quaternion.Euler(0, 0, Mathf.Sin(_timer * Speed) * TurnAmount);

            Vector3 pos = idol.transform.position;
            // The +90 is a phase in radians. bob lifts each idol 0 to 0.15 above its start height.
            var bob = Mathf.Abs(Mathf.Sin(_timer * Speed + 90)*MoveAmount);
            // sway is added to the current x on each call, so it builds up into a back-and-forth
            // drift rather than a fixed offset.
            var sway = Mathf.Sin(_timer * Speed + 90) * MoveAmount * -0.09f;
            idol.transform.position = new Vector3(pos.x + sway, IdolStartPlace.y + bob, pos.z);

            pos = idol.transform.position;
            // Each shadow follows its idol's x and z at a fixed height of 1.
            _shadows[i].transform.position = new Vector3(pos.x, 1, pos.z);

            // Each idol has a 0.6 percent chance of a new firework per call.
            if (UnityEngine.Random.value < FireworksOften)
            {
                NewBang(idol.transform.position);
            }
        }

        // can't do anything until message appears
        if (_timer < CompleteMsgDelay)
            return;

		if (Input.GetKeyDown(KeyCode.Menu) || 
		    Input.GetKeyDown(KeyCode.M) ||
		    Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(0))
		{
		    Sound.PlaySound("Button", null);
			Game.ScreenStack.Back();
			Game.ScreenStack.Back();
			Game.ScreenStack.Back();
		}
	}

    private void NewBang(Vector3 position)
    {
        // New fireworks
        var fireworks = Object.Instantiate(Resources.Load("Prefabs/Explosions/Sparkles")) as GameObject;
        fireworks.active = true;
        fireworks.particleEmitter.emit = true;
        // Sparkles appear 3 units above the given point. The debris appears 1 unit up and 1 unit
        // toward negative z.
        fireworks.transform.position = position + (Vector3.up * 3.0f);
        
        // Those lovely flames
        var flames = Object.Instantiate(Resources.Load("Prefabs/Explosions/Debris")) as GameObject;
        flames.transform.position = position + new Vector3(0.0f, 1.0f, -1.0f);
        // Parenting the debris and the sound to the sparkles means destroying the ring entry
        // removes them as well.
        flames.transform.parent = fireworks.transform;
        foreach (Transform pieces in flames.transform)
        {
            Rigidbody body = pieces.gameObject.rigidbody;
            if (body == null)
                continue;

            // The radius is far larger than the scene, so every debris piece with a rigidbody is
            // pushed outward from the point.
            body.AddExplosionForce(3000, position, 12000);
        }

        if (Sound.SoundEnabled)
        {
            var newSound = (GameObject) Object.Instantiate(Resources.Load("Prefabs/Sounds/Fireworks"));
            newSound.transform.parent = fireworks.transform;
            newSound.audio.Play();
        }

        // Reusing a slot destroys its previous firework first, so at most five stay alive.
        if (_fireworks[_fireworksUpto] != null)
            Object.Destroy(_fireworks[_fireworksUpto]);

        // add to the array and move on
        _fireworks[_fireworksUpto] = fireworks;
        _fireworksUpto = (_fireworksUpto + 1) % FireworksCount;
    }
}
