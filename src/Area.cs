/*
 * Builds one scene area from its named GameObject, gathering cloud, aurora, god ray and flame
 * children into lists that it animates on each Update, along with a scrolling waterfall texture
 * and a flickering lighting material. Show and Hide only set a flag. Update then moves _alpha
 * toward 1 or 0 by FadeSpeed per call. Fade pushes that alpha into the _Color and _TintColor of
 * every descendant material, turns the directional light on at full alpha, and deactivates the
 * whole hierarchy at zero. The constructor ends with Hide(true), so an area starts inactive and
 * Update does nothing until Show is called.
 */
using UnityEngine;

// 3d objects
class Area : SceneUnityObject
{
    private const string BackgroundPath = "Images/background";
    private const string Clouds = "Clouds";
    private const string Aurora = "Aurora";
    private const string GodRays = "GodRays";
    private const string Flames = "Flames";
    private const float FadeSpeed = 0.06f;
    /// <summary>
    /// Static, so every Area shares it. An area without a Waterfall child leaves the earlier value
    /// in place, and each active area's Update scrolls it.
    /// </summary>
    private static Material _waterfall;
    private readonly UnityObjectList<Cloud> _clouds;
    private readonly UnityObjectList<GodRay> _godRays;
    private readonly UnityObjectList<Flame> _flames;
    private Material _lighting;

    private float _alpha;
    private bool _hiding;
    private Light _light;
    private float _lightingTimer;

    public Area(int id) : base("Area" + id)
    {
        _clouds = new UnityObjectList<Cloud>();
        Transform cloudsTransform = _gameObject.transform.FindChild(Clouds);

        // Add clouds
        if (cloudsTransform != null)
        {
            // Found some clouds so look for them
            Debug.Log("found cloud parent in " + _gameObject.name);
            foreach (Transform child in cloudsTransform)
            {
                var cloud = new Cloud(child.gameObject);
                _clouds.Add(cloud);
            }
        }

        // aurora
        Transform auroraTransform = _gameObject.transform.FindChild(Aurora);
        if (auroraTransform != null)
        {
            // The sign alternates 1, -1, 1 across the aurora children, so neighbouring bands drift
            // in opposite directions.
            int which = 1;
            foreach (Transform child in auroraTransform)
            {
                // Auroras go into the cloud list because Aurora derives from Cloud, and they are
                // updated alongside the clouds.
                _clouds.Add(new Aurora(child.gameObject, which));
                which *= -1;
            }
        }

        // Add God rays
        _godRays = new UnityObjectList<GodRay>();
        Transform godRaysTransform = _gameObject.transform.FindChild(GodRays);
        // The index becomes each ray's phase offset, so the rays pulse out of step.
        int num = 0;
        if (godRaysTransform != null)
        {
            foreach (Transform child in godRaysTransform)
            {
                var godRay = new GodRay(child.gameObject, num);
                _godRays.Add(godRay);
                num++;
            }
        }

        // waterfall
        Transform waterfallTransform = _gameObject.transform.FindChild("Waterfall");
        if (waterfallTransform != null)
            _waterfall = waterfallTransform.gameObject.renderer.material;

        // Lighting
        _flames = new UnityObjectList<Flame>();
        Transform flamesTransform = _gameObject.transform.FindChild(Flames);
        if (flamesTransform != null)
        {
            Debug.Log("found the flames base");
            foreach (Transform child in flamesTransform)
                _flames.Add(new Flame(child.gameObject));
        }

        Transform lightingTransform = _gameObject.transform.FindChild("Lighting");
        if (lightingTransform != null)
            _lighting = lightingTransform.renderer.material;

        // The area must have a child named Directional light, because this lookup result is used
        // without a null check.
        _light = _gameObject.transform.FindChild("Directional light").light;

        // Start off hidden
        Hide(true);
    }

    public void Show(bool instant)
    {
        _gameObject.SetActiveRecursively(true);
        _hiding = false;
        if (instant)
            Fade(1.0f);
    }

    public void Hide(bool instant)
    {
        _hiding = true;
        if (instant)
            Fade(0.0f);
    }

    public override void Update(float dt)
    {
        // don't bother if we're not active
        if (!_gameObject.active)
            return;

        _clouds.Update(dt);
        _godRays.Update(dt);
        _flames.Update(dt);

        // stupid hack but it'll do
        if (_waterfall != null)
            _waterfall.mainTextureOffset = _waterfall.mainTextureOffset + Vector2.up * 0.0002f * dt;

        if (_lighting != null)
        {
            float rand = Random.value;
            // The increment is random² × dt, which averages a third of dt, so the flicker speeds
            // up and slows down irregularly.
            _lightingTimer += rand * rand * dt;
            // This maps sin onto 0.3 to 1.0.
            float a = Mathf.Sin(_lightingTimer * 0.03f) * 0.35f + 0.65f;
            _lighting.color = new Color(1, 1, 1, a);
        }

        // The step is per call, not scaled by dt. From 0 it takes 17 calls to reach or pass 1,
        // ending at 1.02, and the < 1 guard stops it there.
        if (_hiding && _alpha > 0.0f)
            Fade(_alpha - FadeSpeed);
        else if (!_hiding && _alpha < 1.0f)
            Fade(_alpha + FadeSpeed);
    }

    private void Fade(float alpha)
    {
        _alpha = alpha;
        if (alpha >= 1.0f)
            _light.gameObject.active = true;

        // Reaching zero clamps _alpha and deactivates everything, which makes Update return early
        // until Show reactivates the area.
        if (alpha <= 0.0f)
        {
            _alpha = 0.0f;
            _light.gameObject.active = false;
            _gameObject.SetActiveRecursively(false);
        }

        // The root object's own renderer is not faded. Only its descendants are.
        Fade(_gameObject, alpha);
    }

    private void Fade(GameObject go, float alpha)
    {
        foreach (Transform child in go.transform)
        {
            // The continue comes before the recursion, so the whole PowerZoneGlow subtree keeps
            // its colours.
            if (child.name == "PowerZoneGlow")
                continue;

            Fade(child.gameObject, alpha);
            if (child.gameObject.renderer != null)
            {
                Material mat = child.gameObject.renderer.material;
                ChangeColor(alpha, mat, "_Color");
                ChangeColor(alpha, mat, "_TintColor");
            }
        }
    }

    private void ChangeColor(float newAlpha, Material mat, string property)
    {
        // Materials whose shader lacks the property are left untouched, so a material may take one
        // property, both, or neither.
        if (!mat.HasProperty(property))
            return;

        Color col = mat.GetColor(property);
        col.a = newAlpha;
        mat.SetColor(property, col);
    }
}
