// Stand-in for UnityEngine.Object, Component, Behaviour and GameObject (not the real engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objName;
        internal bool destroyed, destroyQueued;

        public virtual string name { get => objName; set => objName = value; }
        public int GetInstanceID() => id;
        /// <summary>
        /// The short type name is used, so a namespaced type prints as "Cube (Transform)" here,
        /// where Unity prints "Cube (UnityEngine.Transform)".
        /// </summary>
        public override string ToString() => name + " (" + GetType().Name + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => id;
        internal Object CloneRaw() { var o = (Object)MemberwiseClone(); o.id = ++nextId; o.destroyQueued = false; return o; }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj) => Player.QueueDestroy(obj);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
            => Cloner.Clone(original, t => { t.position = position; t.rotation = rotation; });
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken;

        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => go?.tag; set => go.tag = value; }
        public bool CompareTag(string t) => go != null && go.tag == t;

        public T GetComponent<T>() => go == null ? default : go.GetComponent<T>();
        public T[] GetComponents<T>() => go == null ? new T[0] : go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go == null ? default : go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go == null ? new T[0] : go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go == null ? default : go.GetComponentInParent<T>();
        public void SendMessage(string method) => go?.SendMessage(method);

        // Called once when the component first lives on an active scene object (engine components' own Awake).
        internal virtual void EngineAwake() { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;

        public Transform transform { get; }
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws when a tag that is not defined in the
        /// project's tag list is assigned.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// There is no range check here. Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            isAsset = ViewFormat.building;
            transform = new Transform { go = this };
            components.Add(transform);
            if (!isAsset) Player.roots.Add(this);
            foreach (var t in types) AddComponent(t);
        }

        internal void SetActiveRaw(bool value) => active = value;
        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was && !value) Player.OnDeactivated(this);
            else if (!was && activeInHierarchy) Player.AwakeTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(Transform)) return transform;
            var c = (Component)Player.Create(type);
            c.go = this;
            components.Add(c);
            if (!isAsset && activeInHierarchy) Player.AwakeOne(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in components) if (c is T t && !c.destroyed) return t;
            return default;
        }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in components) if (c is T t && !c.destroyed) list.Add(t);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, list, includeInactive);
            return list.ToArray();
        }
        static void Collect<T>(GameObject g, List<T> list, bool inactive)
        {
            foreach (var c in g.components) if (c is T t && !c.destroyed) list.Add(t);
            foreach (var child in g.transform.children.ToArray())
                if (inactive || child.go.active) Collect(child.go, list, inactive);
        }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.go.GetComponent<T>();
                if (c != null && t.go.activeInHierarchy) return c;
            }
            return default;
        }

        public void SendMessage(string method) => SendMessage(method, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, SendMessageOptions options) => SendMessage(method, null, options);
        public void SendMessage(string method, object value) => SendMessage(method, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            if (destroyed || !activeInHierarchy) return;
            bool found = false;
            foreach (var c in components.ToArray())
                if (!c.destroyed && c is MonoBehaviour) found |= Messages.Call(c, method, value);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + method + " has no receiver on " + name + "!");
        }

        public static GameObject Find(string path)
        {
            var parts = path.TrimStart('/').Split('/');
            foreach (var root in Player.roots.ToArray())
            {
                var hit = FindFrom(root, parts, path.StartsWith("/"));
                if (hit != null) return hit;
            }
            return null;
        }
        static GameObject FindFrom(GameObject g, string[] parts, bool rootOnly)
        {
            if (g.destroyed || !g.active) return null;
            if (g.name == parts[0])
            {
                var t = g.transform;
                for (int i = 1; i < parts.Length && t != null; i++)
                {
                    t = t.FindDirect(parts[i], true);
                }
                if (t != null) return t.go;
            }
            if (rootOnly) return null;
            foreach (var child in g.transform.children.ToArray())
            {
                var hit = FindFrom(child.go, parts, false);
                if (hit != null) return hit;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            var all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// An unknown tag gives an empty array here. Unity throws a UnityException saying the tag
        /// is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (var g in Player.ActiveObjects()) if (g.tag == tag) list.Add(g);
            return list.ToArray();
        }
    }
}
