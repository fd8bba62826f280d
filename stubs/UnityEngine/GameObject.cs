// Stand-in for the Unity engine: GameObject (components, active state, Find, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool inScene;              // read on roots: false for templates and for a scene still being built
        internal bool dontDestroyOnLoad;

        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool template)
        {
            this.name = name;
            var t = new Transform();
            t._gameObject = this;
            components.Add(t);
            Engine.objects.Add(this);
            if (template) return;
            if (Engine.built != null) Engine.built.Add(this);
            else inScene = true;
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public int layer { get; set; }
        public bool activeSelf { get { return _activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf) return false;
                var p = transform._parent;
                return p == null ? inScene : p._gameObject.activeInHierarchy;
            }
        }
        // Active ignoring whether the object is in the scene (templates count as if they were).
        internal bool activeInTree { get { var p = transform._parent; return _activeSelf && (p == null || p._gameObject.activeInTree); } }

        public void SetActive(bool value)
        {
            // A destroyed object is silently ignored here, where Unity throws.
            if (_activeSelf == value || destroyed) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            Engine.ActiveChanged(this, was);
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            int first = components.Count;
            // Nothing stops a second Transform or a second DisallowMultipleComponent component
            // here; Unity refuses to add those.
            var c = AddRaw(type, true);
            for (int i = first; i < components.Count && activeInHierarchy; i++)
                if (components[i] is MonoBehaviour mb) Engine.Enable(mb);
            return c;
        }
        // Adds the component (and those it requires) with no message sent.
        internal Component AddRaw(Type type, bool withRequired)
        {
            if (withRequired)
                foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                    foreach (var req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                        if (req != null && GetComponent(req) == null) AddRaw(req, true);
            var c = (Component)Activator.CreateInstance(type, true);
            c._gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                mb.messages = Messages.Of(type);
                Engine.behaviours.Add(mb);
            }
            return c;
        }

        public T GetComponent<T>() { foreach (var c in components) if (c is T t) return t; return default(T); }
        public Component GetComponent(Type type) { foreach (var c in components) if (type.IsInstanceOfType(c)) return c; return null; }
        public T[] GetComponents<T>() { var l = new List<T>(); foreach (var c in components) if (c is T t) l.Add(t); return l.ToArray(); }
        public T GetComponentInChildren<T>()
        {
            if (!activeInTree) return default(T);
            var t = GetComponent<T>();
            if (t != null) return t;
            foreach (var child in transform.children)
                if ((t = child._gameObject.GetComponentInChildren<T>()) != null) return t;
            return default(T);
        }
        public T GetComponentInParent<T>()
        {
            for (var p = transform; p != null; p = p._parent)
            {
                var t = p._gameObject.activeInTree ? p._gameObject.GetComponent<T>() : default(T);
                if (t != null) return t;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
        {
            result.Clear();
            if (includeInactive || activeInTree) Collect(includeInactive, result);
        }
        void Collect<T>(bool includeInactive, List<T> result)
        {
            foreach (var c in components) if (c is T t) result.Add(t);
            foreach (var child in transform.children)
                if (includeInactive || child._gameObject._activeSelf) child._gameObject.Collect(includeInactive, result);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            if (!Broadcast(methodName) && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
        }
        bool Broadcast(string methodName)
        {
            bool any = Send(methodName, null);
            foreach (var child in transform.children.ToArray())
                if (child._gameObject._activeSelf && child._gameObject.Broadcast(methodName)) any = true;
            return any;
        }
        // Calls the method on every MonoBehaviour of an active object, private ones included.
        bool Send(string methodName, object value)
        {
            if (!activeInHierarchy) return false;
            bool any = false;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && Messages.CallByName(mb, methodName, value)) any = true;
            return any;
        }

        public static GameObject Find(string name)
        {
            string first = name.TrimStart('/'), rest = null;
            int slash = first.IndexOf('/');
            if (slash >= 0) { rest = first.Substring(slash + 1); first = first.Substring(0, slash); }
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.name != first || !go.activeInHierarchy || (name.StartsWith("/") && go.transform._parent != null)) continue;
                if (rest == null) return go;
                var t = go.transform.Find(rest);
                if (t != null && t._gameObject.activeInHierarchy) return t._gameObject;
            }
            return null;
        }
    }
}
