/*
 * A player bomb waits in a row of slots until dragged into the level, then explodes by pushing
 * nearby rigidbodies. Update eases the transform toward _wantedPos and _wantedScale. SetPlacement
 * and Place set those targets, and an active drag rewrites _wantedPos each frame from the pointer,
 * clamped to the screen and kept off the HUD options area. Releasing the mouse button ends the
 * drag, may pass a quick tap to Controls.AttemptSetBomb, and raises Dropped. Ghost children are
 * hidden when the bomb returns to a slot and shown while it is dragged or placed.
 */
using UnityEngine;

public class Bomb : SceneUnityObject
{
    protected static readonly Vector3 FirstPlacement = new Vector3(-0.25f, -0.58f, -2.768366f);

    protected const float PlacementSpacing = 3.3f,
                           PlacementScale = 1.4f,
                           MoveSpeed = 0.003f,
                           Force = 700,
                           Range = 3,
                           TouchRadius = 1.5f;
    /// <summary>
    /// A pixel margin scaled by screen height, e.g. 30 at 800 pixels tall and 15 at 400. It is read
    /// once when the type is first used, so later resolution changes don't alter it.
    /// </summary>
    private static readonly float Radius = 30*Screen.height/800f;
    private static readonly Vector2 OptionsBounds;

    /// <summary>
    /// On release, DragTimeThreshold separates a quick tap from a real drag, and it is also the
    /// length of one pulse cycle.
    /// </summary>
    protected const float DragTimeThreshold = 500f, PulseTime = 500, PulseSize = 3;
    protected const string Explosion = "Prefabs/Explosions/SmallExplosion";
    private const float XEdgeBuffer = 0.9f;
    private const float YEdgeBuffer = 0.94f;
    private const float YLowerBoundry = -0.5f;

    public bool IsPlaced { get; protected set; }

    public int Placement { get; private set; }

    private bool visible = true;

    public event Scene.EmptyHandler Dropped;

    /// <summary>
    /// _oldWantedPos keeps the last accepted drag target, so a target that lands over the options
    /// area can be rolled back to it.
    /// </summary>
    protected Vector3 _wantedPos, _oldWantedPos;
    private Vector3 _wantedScale;

    private bool _dragging;
    private bool _originalDrag;
    private Vector3 _dragOffset;
    /// <summary>
    /// Accumulates the dt passed to Update while dragging, restarting at zero with each new drag.
    /// </summary>
    private float _dragTimer;

    private GameObject _pulse;

    public Bomb(GameObject gameObject)
            : base(gameObject)
    {
        var pulseT = _gameObject.transform.FindChild("Pulse");
        if (pulseT != null)
        {
            _pulse = pulseT.gameObject;
            _pulse.active = false;
        }
    }

    public virtual void SetPlacement(int placement, bool immediate)
    {
        Placement = placement;
        // Slots share PlacementSpacing evenly whatever the bomb count; e.g. with 3 total bombs,
        // slot 2 sits 2*(3.3/3) = 2.2 units right of FirstPlacement.
        float dist = placement*(PlacementSpacing/Scene.TotalBombs);

        _wantedPos = FirstPlacement + Vector3.right*dist;
        _wantedScale = PlacementScale*Vector3.one;

        // Without immediate, Update eases the bomb into the slot over the following frames.
        if (immediate)
        {
            _gameObject.transform.position = _wantedPos;
            _gameObject.transform.localScale = _wantedScale;
        }

        ShowGhosts(_gameObject.transform, false);
    }

    public bool IsTouching(Vector3 position)
    {
        return Vector3.Distance(position, Position) < TouchRadius;
    }

    public virtual bool TryDrag(Vector3 position)
    {
        if (IsTouching(position))
        {
            // Keeps the grab point relative to the bomb centre, so the bomb doesn't jump onto the
            // pointer.
            StartDrag(Position - position);
            // A drag begun by touching the bomb counts as a re-drag: releasing it within
            // DragTimeThreshold calls Controls.AttemptSetBomb, which Place's own drag skips.
            _originalDrag = false;

            return true;
        }

        return false;
    }

    private void StartDrag(Vector3 offset)
    {
        _dragging = true;
        _dragTimer = 0;
        _dragOffset = offset;

        // A bomb not yet placed is held TouchRadius (1.5 units) above the pointer.
        if (!IsPlaced)
        {
            _dragOffset += Vector3.up*TouchRadius;
        }

        _pulse.active = true;

        ShowGhosts(_gameObject.transform, true);

        Sound.PlaySound("DragBomb");
    }

    public virtual void Place(Vector3 position, bool allowDrag = true)
    {
        _wantedPos = position;
        // Scale drops from the slot's 1.4 to 1. IsPlaced, set below, makes Update ease the
        // position five times faster.
        _wantedScale = Vector3.one;

        if (allowDrag)
        {
            StartDrag(Vector3.zero);
        }

        IsPlaced = true;
        _originalDrag = true;

        ShowGhosts(_gameObject.transform, true);
    }

    public virtual void Bang()
    {
        // Bombs still sitting in their slots ignore Bang.
        if (!IsPlaced)
        {
            return;
        }

        // Snaps to the target first, so the explosion effect, spawned at the transform's position,
        // appears where the bomb was meant to be rather than part-way through easing.
        _gameObject.transform.position = _wantedPos;
        SetExplosion(Vector3.zero);
        _gameObject.SetActiveRecursively(false);

        // FindObjectsOfType returns only active objects, so the bomb just deactivated is skipped.
        // Each body found gets force 700 within radius 3, and bodies beyond 3 units get none.
        foreach (var obj in Object.FindObjectsOfType(typeof (GameObject)))
        {
            var rigidbody = (obj as GameObject).rigidbody;
            if (rigidbody == null)
            {
                continue;
            }

            rigidbody.AddExplosionForce(Force, Position, Range);
        }
    }

    public override void Update(float dt)
    {
        if (!visible)
        {
            return;
        }

        // Each update closes the fraction MoveSpeed*factor*dt of the gap; e.g. with dt 16 a
        // slotted bomb moves 4.8% of the way and a placed one 24%. Scale always eases at the base
        // rate.
        float moveFactor = IsPlaced ? 2.5f*2 : 1;

        _gameObject.transform.position += (_wantedPos - Position)*MoveSpeed*moveFactor*dt;
        _gameObject.transform.localScale +=
                (_wantedScale - _gameObject.transform.localScale)*MoveSpeed*dt;

        if (_dragging) // Actively dragging
        {
            // The pulse grows from 0 to PulseSize during each DragTimeThreshold of drag time and
            // then restarts; e.g. 250 into a cycle gives scale 1.5.
            float dragTime = _dragTimer%DragTimeThreshold;
            _pulse.transform.localScale = Vector3.one*(dragTime/DragTimeThreshold)*PulseSize;

            _wantedPos = Scene.ScreenToWorld(Controls.MousePosition)
                         + _dragOffset;

            // Stop inner bombs from leaving play area.
            Vector3 bounds = Scene.ScreenToWorld(new Vector3(Camera.mainCamera.GetScreenWidth(),
                                                             Camera.mainCamera.GetScreenHeight(), 0));
            // bounds starts as the world point of the screen's top-right corner and is shrunk to
            // 90% horizontally and 94% vertically. x is clamped symmetrically about zero, while y
            // has the fixed floor -0.5.
            bounds.x *= XEdgeBuffer;
            bounds.y *= YEdgeBuffer;

            if (_wantedPos.x < -bounds.x)
            {
                _wantedPos.x = -bounds.x;
            }
            if (_wantedPos.x > bounds.x)
            {
                _wantedPos.x = bounds.x;
            }
            if (_wantedPos.y < YLowerBoundry)
            {
                _wantedPos.y = YLowerBoundry;
            }
            if (_wantedPos.y > bounds.y)
            {
                _wantedPos.y = bounds.y;
            }

            // Stop bombs from being draggable over drag options
            Vector3 screenPos = Camera.mainCamera.WorldToScreenPoint(_wantedPos);
            Rect optionsBounds = HUD.OptionBounds;
            var checkPos = new Vector2(screenPos.x, screenPos.y);
            var centerPos = new Vector2(optionsBounds.left + optionsBounds.width/2,
                                        optionsBounds.top + optionsBounds.height/2);
            // Treats the options rect as a circle in screen pixels, half its width plus Radius. A
            // target inside that circle is replaced by the last accepted one, so the bomb halts at
            // its edge.
            if (Vector2.Distance(checkPos, centerPos) < optionsBounds.width/2 + Radius)
            {
                _wantedPos = _oldWantedPos;
            }

            _oldWantedPos = _wantedPos;

            _dragTimer += dt;

            // Releasing ends the drag and hides the pulse, but the ghosts stay as they are.
            if (!Input.GetMouseButton(0))
            {
                _dragging = false;
                _pulse.active = false;

                if (_dragTimer < DragTimeThreshold && !_originalDrag)
                {
                    Controls.AttemptSetBomb(_wantedPos);
                }

                Sound.PlaySound("DropBomb");

                if (Dropped != null)
                {
                    Dropped();
                }
            }
        }
    }

    public void Show()
    {
        _gameObject.transform.position = _wantedPos;
        visible = true;
    }

    public void Hide()
    {
        // Parks the bomb far along -z and makes Update return early, so it stays put until Show
        // snaps it back to its target.
        _gameObject.transform.position = Vector3.back*1000;
        visible = false;
    }

    protected void SetExplosion(Vector3 offset)
    {
        // Create ripple effect.
        GameObject explosion = Object.Instantiate(Resources.Load(Explosion)) as GameObject;
        explosion.transform.position = _gameObject.transform.position + offset + Vector3.back*1;
        explosion.particleEmitter.emit = true;
    }

    private void ShowGhosts(Transform transform, bool visible)
    {
        // Searches descendants for objects named Ghost without looking inside a Ghost's own
        // subtree. Below any inactive object, Ghosts are hidden even when visible is true.
        if (transform.name == "Ghost")
        {
            transform.gameObject.active = visible;
            return;
        }

        foreach (Transform child in transform)
        {
            ShowGhosts(child, visible && transform.gameObject.active);
        }
    }
}
