// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, Behaviour,
// Transform): only the members the game's scripts call, working as Unity does them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        private string mName = string.Empty;

        public virtual string name { get { return mName; } set { mName = value; } }

        // Like Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Host.Clone(original); }

        /// <summary>Destroyed at the end of the frame (or after t seconds), as Unity does.</summary>
        public static void Destroy(Object obj, float t = 0f) { Host.ScheduleDestroy(obj, t); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        private bool mActiveSelf = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.go = this;
            components.Add(transform);
            Host.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!mActiveSelf || destroyed) return false;
                Transform p = transform.parent;
                return p == null ? !isAsset : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            Host.ActiveChanged(this, was);
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = Host.AttachComponent(this, type);
            if (activeInHierarchy) Host.Wake(c);
            return c;
        }

        /// <summary>Calls the method of that name, private ones too, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !c.destroyed) Host.CallByName(mb, methodName, value, true);
        }

        /// <summary>The first active object of that name in the scene.</summary>
        public static GameObject Find(string name)
        {
            // Names are compared whole, so a name with '/' is matched as one plain name, while
            // Unity reads it as a path through the hierarchy.
            foreach (GameObject go in Host.objects)
                if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }

        public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }

        /// <summary>What the screen dump shows of this component; null for nothing.</summary>
        internal virtual string Describe() { return null; }
    }

    public class Behaviour : Component
    {
        [SerializeField] private bool mEnabled = true;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb && go != null && go.activeInHierarchy) Host.EnabledChanged(mb);
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        private Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A public field here, where Unity has a property, so a single member such as
        /// localPosition.x can be assigned in place, which Unity's compiler rejects.
        /// </summary>
        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return mParent; }
            set
            {
                bool was = go.activeInHierarchy;
                if (mParent != null) mParent.children.Remove(this);
                // Only the parent link changes here: localPosition and localScale stay as they
                // were, while Unity's parent setter keeps the world position by adjusting the
                // local values.
                mParent = value;
                if (value != null) value.children.Add(this);
                Host.ActiveChanged(go, was);
            }
        }

        public int childCount { get { return children.Count; } }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
    }
}
