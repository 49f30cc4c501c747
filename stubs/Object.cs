// Stand-in for the Unity engine: objects, components and the scene hierarchy, as README.md describes.
// Written from the calls that src/ and example/ make; it draws nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        /// <summary>
        /// The minimum and maximum are dropped in this stub, while Unity keeps them in the
        /// attribute's min and max fields for the Inspector slider.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped in this stub, so AddComponent adds no required component, while
        /// Unity adds any missing component named here when the class is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }

    public enum Space { World, Self }

    public class Object
    {
        static int s_nextId;
        readonly int m_id = ++s_nextId;
        string m_name;
        internal bool m_destroyed;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal virtual bool IsDestroyed { get { return m_destroyed; } }

        public int GetInstanceID() { return m_id; }

        static bool IsNull(Object o) { return (object)o == null || o.IsDestroyed; }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && IsNull(this); }

        public override int GetHashCode() { return m_id; }

        /// <summary>
        /// The object is taken away at once in this stub, while Unity waits until after the current
        /// frame's Update loop; a destroyed component gets no message here, while Unity sends it
        /// OnDisable and OnDestroy.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go) go.DestroyObject();
            else if (obj is Component c) { c.m_destroyed = true; c.gameObject.m_components.Remove(c); }
            else if (obj != null) obj.m_destroyed = true;
        }

        /// <summary>
        /// The body is empty in this stub, which loads no scenes, while Unity keeps the target
        /// alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }

        /// <summary>
        /// Only a GameObject can be copied here, and any other original throws an
        /// InvalidCastException, while Unity also copies the object of a component and returns the
        /// copied component.
        /// </summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject clone = ((GameObject)original).Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            EngineLoop.Propagate(clone);
            return clone;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        bool m_activeSelf = true;
        internal bool m_notifiedActive;
        internal bool m_isAsset;

        public int layer;
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_destroyed || m_isAsset || !m_activeSelf) return false;
                return transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            }
        }

        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            m_notifiedActive = true;
            foreach (Type t in components)
                if (t != typeof(RectTransform)) AddComponent(t);
        }

        GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            Attach(transform);
            EngineLoop.s_roots.Add(transform);
        }

        void Attach(Component c)
        {
            c.gameObject = this;
            m_components.Add(c);
            foreach (FieldInfo f in EngineLoop.SerializedFields(c.GetType()))
                if (typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null)
                    f.SetValue(c, Activator.CreateInstance(f.FieldType));
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            m_activeSelf = value;
            EngineLoop.Propagate(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            Attach(c);
            if (m_notifiedActive && c is Behaviour b) b.Activate();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in m_components)
                if (c is T t) return t;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(transform, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy) return;
            foreach (Component c in t.gameObject.m_components)
                if (c is T item) list.Add(item);
            for (int i = 0; i < t.childCount; ++i) Collect(t.GetChild(i), includeInactive, list);
        }

        /// <summary>
        /// The name must match exactly here, while Unity reads a name that contains a slash as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (Transform root in EngineLoop.s_roots.ToArray())
                foreach (Transform t in root.gameObject.GetComponentsInChildren<Transform>())
                    if (t.gameObject.name == name) return t.gameObject;
            return null;
        }

        /// <summary>Takes the object out of the scene as an asset that only Instantiate copies.</summary>
        internal void MakeAsset()
        {
            m_activeSelf = true;
            m_isAsset = true;
            EngineLoop.s_roots.Remove(transform);
        }

        internal void DestroyObject()
        {
            if (m_destroyed) return;
            SetActive(false);
            foreach (Transform t in GetComponentsInChildren<Transform>(true)) t.gameObject.m_destroyed = true;
            transform.SetParent(null);
            EngineLoop.s_roots.Remove(transform);
        }

        /// <summary>A new object with children and new components of the same types, serialized fields copied.</summary>
        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name, transform is RectTransform);
            // The new root stays out of the scene until it is whole, so no message runs half-built.
            clone.m_isAsset = parent == null;
            clone.layer = layer;
            clone.m_activeSelf = m_activeSelf;
            clone.transform.SetParent(parent);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.rotation = transform.rotation;
            clone.transform.localScale = transform.localScale;
            foreach (Component c in m_components)
            {
                if (c is Transform) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                // The field values are copied as references here, so a copied field still points
                // to the original's objects and shares its lists, while Unity copies serialized
                // data in depth and points references inside the copied hierarchy to the copies.
                foreach (FieldInfo f in EngineLoop.SerializedFields(c.GetType())) f.SetValue(copy, f.GetValue(c));
                clone.Attach(copy);
            }
            for (int i = 0; i < transform.childCount; ++i) transform.GetChild(i).gameObject.Clone(clone.transform);
            clone.m_isAsset = false;
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        internal override bool IsDestroyed { get { return m_destroyed || gameObject.m_destroyed; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_enabled = true;
        internal bool m_awoken, m_enableNotified, m_startPending, m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!m_awoken || !gameObject.m_notifiedActive) return;
                if (value) Activate(); else Deactivate();
            }
        }

        internal void Activate()
        {
            if (!m_awoken)
            {
                m_awoken = true;
                EngineLoop.Send(this, "Awake");
            }
            if (m_enabled && !m_enableNotified && gameObject.activeInHierarchy)
            {
                m_enableNotified = true;
                EngineLoop.Send(this, "OnEnable");
                if (!m_started && !m_startPending)
                {
                    m_startPending = true;
                    EngineLoop.s_pendingStarts.Add(this);
                }
            }
        }

        internal void Deactivate()
        {
            if (m_enableNotified)
            {
                m_enableNotified = false;
                EngineLoop.Send(this, "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineLoop.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return EngineLoop.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in EngineLoop.s_coroutines)
                if (c.m_owner == this && c.m_method == methodName) c.m_done = true;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform m_parent;
        readonly List<Transform> m_children = new List<Transform>();
        Quaternion m_rotation = Quaternion.identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return m_parent; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }

        public int GetSiblingIndex()
        {
            return m_parent != null ? m_parent.m_children.IndexOf(this) : EngineLoop.s_roots.IndexOf(this);
        }

        /// <summary>The world position stays, as the engine keeps it by default.</summary>
        public void SetParent(Transform newParent)
        {
            // Only the world position is kept here; the local scale stays as it was, while Unity
            // keeps world rotation and scale as well.
            Vector3 world = position;
            if (m_parent != null) m_parent.m_children.Remove(this); else EngineLoop.s_roots.Remove(this);
            m_parent = newParent;
            if (m_parent != null) m_parent.m_children.Add(this); else if (!gameObject.m_destroyed) EngineLoop.s_roots.Add(this);
            position = world;
            EngineLoop.Propagate(gameObject);
        }

        public Vector3 position
        {
            // The parent's rotation and scale are ignored here, so a child's world position is
            // only the sum of its ancestors' local positions, and rotation is never combined with
            // the parent's, unlike Unity.
            get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
            set { localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Quaternion rotation
        {
            get { return m_rotation; }
            set { m_rotation = value.Normalized(); }
        }

        public Vector3 lossyScale
        {
            get { return m_parent == null ? localScale : Vector3.Scale(m_parent.lossyScale, localScale); }
        }

        public Matrix4x4 localToWorldMatrix { get { return Matrix4x4.TRS(position, rotation, lossyScale); } }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(xAngle, yAngle, zAngle, Space.Self); }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(xAngle, yAngle, zAngle);
            rotation = relativeTo == Space.Self ? m_rotation * q : q * m_rotation;
        }

        public void Rotate(Vector3 axis, float angle) { rotation = m_rotation * Quaternion.AngleAxis(angle, axis); }

        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }
    }

    /// <summary>A Transform whose position is in screen pixels.</summary>
    public class RectTransform : Transform { }
}
