// Stand-in for Unity's built-in components and assets. Physics is not simulated: forces only change
// a body's velocity. Sound and drawing are not rebuilt: an audio source prints what it plays or
// stops, and a renderer is visible when its position falls on screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force }

    public enum PrimitiveType { Cube }

    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class RenderTexture : Texture { }

    public class Shader : Object { }

    public class Material : Object
    {
        private Dictionary<string, Color> _colors = new Dictionary<string, Color> { { "_Color", Color.white } };

        public Shader shader;
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public bool HasProperty(string property)
        {
            return _colors.ContainsKey(property);
        }

        public Color GetColor(string property)
        {
            Color color;
            _colors.TryGetValue(property, out color);
            return color;
        }

        public void SetColor(string property, Color color)
        {
            _colors[property] = color;
        }

        internal Material Copy()
        {
            var copy = (Material)MemberwiseClone();
            copy._colors = new Dictionary<string, Color>(_colors);
            return copy;
        }
    }

    public class Renderer : Component
    {
        public Material material = new Material();

        public bool isVisible
        {
            get
            {
                Vector3 p = Camera.mainCamera.WorldToScreenPoint(transform.position);
                return p.z > 0 && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
            }
        }

        internal override Component Clone()
        {
            var copy = (Renderer)base.Clone();
            copy.material = material.Copy();
            return copy;
        }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Unity's fixed time step, over which a force acts on a body of mass 1.
        /// </summary>
        private const float Step = 0.02f;

        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (!isKinematic)
                velocity += force * Step;
        }

        /// <summary>
        /// Pushes away from the position, falling off linearly to nothing at the radius.
        /// </summary>
        public void AddExplosionForce(float force, Vector3 position, float radius)
        {
            Vector3 away = transform.position - position;
            float distance = away.magnitude;
            if (distance <= radius)
                AddForce(away.normalized * force * (1 - distance / radius));
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void WakeUp()
        {
        }
    }

    public class PhysicMaterial : Object
    {
        public float bounciness;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public PhysicMaterial material = new PhysicMaterial();
    }

    /// <summary>
    /// What a collision message carries; the start program fills it in.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
        public Vector3 impactForceSum;
    }

    public class AudioSource : Component
    {
        public bool loop;

        public void Play()
        {
            Debug.Log("play " + Clip);
        }

        public void Stop()
        {
            Debug.Log("stop " + Clip);
        }

        private string Clip { get { return name.Replace("(Clone)", ""); } }
    }

    public class ParticleEmitter : Component
    {
        public bool emit;
    }

    public class Light : Component { }

    public class TextMesh : Component
    {
        public string text;
    }

    /// <summary>
    /// Sits at its transform's viewport position; its size is its scale times the screen plus
    /// the pixel inset.
    /// </summary>
    public class GUITexture : Component
    {
        public Texture texture;
        public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        public Rect pixelInset;

        public Rect GetScreenRect()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.localScale;
            float width = s.x * Screen.width, height = s.y * Screen.height;
            return new Rect(p.x * Screen.width - width / 2 + pixelInset.x, p.y * Screen.height - height / 2 + pixelInset.y,
                            width + pixelInset.width, height + pixelInset.height);
        }

        public bool HitTest(Vector3 screenPosition)
        {
            Rect r = GetScreenRect();
            return screenPosition.x >= r.x && screenPosition.x < r.x + r.width &&
                   screenPosition.y >= r.y && screenPosition.y < r.y + r.height;
        }
    }

    /// <summary>
    /// A perspective camera looking along +z, unrotated, over the whole screen.
    /// </summary>
    public class Camera : Component
    {
        public float fieldOfView = 60;

        /// <summary>
        /// The first active camera of the scene.
        /// </summary>
        public static Camera mainCamera
        {
            get
            {
                Object[] cameras = FindObjectsOfType(typeof(Camera));
                return cameras.Length > 0 ? (Camera)cameras[0] : null;
            }
        }

        private float HalfHeight(float depth)
        {
            return depth * (float)Math.Tan(fieldOfView * Math.PI / 360);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z), w = h * Screen.width / Screen.height;
            return transform.position + new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 r = p - transform.position;
            float h = HalfHeight(r.z), w = h * Screen.width / Screen.height;
            return new Vector3((r.x / w + 1) / 2 * Screen.width, (r.y / h + 1) / 2 * Screen.height, r.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 origin = transform.position;
            return new Ray(origin, (ScreenToWorldPoint(new Vector3(p.x, p.y, 1)) - origin).normalized);
        }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z);
        }

        public float GetScreenWidth()
        {
            return Screen.width;
        }

        public float GetScreenHeight()
        {
            return Screen.height;
        }
    }
}
