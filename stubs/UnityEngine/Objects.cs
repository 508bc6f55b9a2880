// Stand-in for the Unity engine's scene: objects, game objects, components, transforms and
// behaviours. Unity itself cannot run here; this holds only what the game's code calls, doing the
// plain work. Unity 3's per-object `active` flag is kept: a child keeps its own flag when its
// parent is switched off. Destroy acts at once, like DestroyImmediate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string _name;

        public virtual string name { get { return _name; } set { _name = value; } }

        /// <summary>
        /// A destroyed object compares equal to null and tests false, as in Unity.
        /// </summary>
        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public static bool operator ==(Object a, Object b)
        {
            return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        /// <summary>
        /// Copies a game object with its children and components; only the copy's root is renamed
        /// "X(Clone)". Any other object is copied field by field.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            if (ReferenceEquals(go, null))
                return (Object)original.MemberwiseClone();

            GameObject copy = go.Copy(null);
            copy.name = go.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj)
        {
            DestroyImmediate(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj == null)
                return;

            GameObject go = obj as GameObject;
            Component component = obj as Component;
            if (!ReferenceEquals(go, null))
                go.DestroyTree();
            else if (!ReferenceEquals(component, null))
                component.gameObject.components.Remove(component);
            obj.destroyed = true;
        }

        /// <summary>
        /// Active game objects, or the components of active game objects, of the given type.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return Collect(type, true);
        }

        internal static Object[] Collect(Type type, bool activeOnly)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                if (activeOnly && !go.active)
                    continue;
                if (type.IsInstanceOfType(go))
                    found.Add(go);
                foreach (Component c in go.components)
                {
                    if (type.IsInstanceOfType(c))
                        found.Add(c);
                }
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        /// <summary>
        /// Every game object of the open scene, in the order they were made; assets are not in it.
        /// </summary>
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent(typeof(Transform));
            scene.Add(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        /// <summary>
        /// Switching an active object off sends OnDisable to its behaviours.
        /// </summary>
        public bool active
        {
            get { return _active; }
            set
            {
                bool disabling = _active && !value;
                _active = value;
                if (disabling)
                    SendMessage("OnDisable");
            }
        }

        public void SetActiveRecursively(bool state)
        {
            active = state;
            foreach (Transform child in transform)
                child.gameObject.SetActiveRecursively(state);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }
        public Light light { get { return GetComponent<Light>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }

        public T GetComponent<T>() where T : Component
        {
            foreach (Component c in components)
            {
                if (c is T)
                    return (T)c;
            }
            return null;
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Calls the named method, public or not, on each behaviour of this object that has it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo method = c is MonoBehaviour
                    ? c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    : null;
                if (method != null)
                    method.Invoke(c, BindingFlags.DoNotWrapExceptions, null,
                                  method.GetParameters().Length == 0 ? null : new[] { value }, null);
            }
        }

        /// <summary>
        /// The first active object of the scene with that name.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in scene)
            {
                if (go.active && go.name == name)
                    return go;
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var go = new GameObject(type.ToString());
            go.AddComponent(typeof(Renderer));
            return go;
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(name);
            copy._active = _active;
            copy.transform.CopyFrom(transform, parent);
            foreach (Component c in components)
            {
                if (c is Transform)
                    continue;
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform)
                child.gameObject.Copy(copy.transform);
            return copy;
        }

        /// <summary>
        /// Takes this object and its children out of the scene, as a registered asset.
        /// </summary>
        internal void MakeAsset()
        {
            scene.Remove(this);
            foreach (Transform child in transform)
                child.gameObject.MakeAsset();
        }

        internal void DestroyTree()
        {
            bool wasActive = _active;
            destroyed = true;
            scene.Remove(this);
            if (wasActive)
                SendMessage("OnDisable");
            foreach (Component c in components)
                c.destroyed = true;
            foreach (Transform child in transform)
                child.gameObject.DestroyTree();
            transform.parent = null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public Renderer renderer { get { return gameObject.renderer; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Light light { get { return gameObject.light; } }
        public Camera camera { get { return gameObject.camera; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual Component Clone()
        {
            return (Component)MemberwiseClone();
        }
    }

    /// <summary>
    /// Positions and rotations are kept in world space; moving a transform moves its children by
    /// the same amount, and reparenting keeps the world position.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        private Transform _parent;
        private Vector3 _position;

        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get { return _position; }
            set
            {
                Vector3 delta = value - _position;
                _position = value;
                foreach (Transform child in _children)
                    child.position += delta;
            }
        }

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (!ReferenceEquals(_parent, null))
                    _parent._children.Remove(this);
                _parent = value;
                if (!ReferenceEquals(value, null))
                    value._children.Add(this);
            }
        }

        public int childCount { get { return _children.Count; } }

        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        public Transform FindChild(string name)
        {
            return _children.Find(child => child.name == name);
        }

        public void Rotate(float x, float y, float z)
        {
            rotation = rotation * Quaternion.Euler(x, y, z);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        internal void CopyFrom(Transform original, Transform parent)
        {
            _position = original._position;
            rotation = original.rotation;
            localScale = original.localScale;
            this.parent = parent;
        }
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// A copied behaviour keeps only its public fields, as Unity serializes them.
        /// </summary>
        internal override Component Clone()
        {
            var copy = (Component)Activator.CreateInstance(GetType());
            foreach (FieldInfo field in GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                field.SetValue(copy, field.GetValue(this));
            return copy;
        }
    }
}
