// Stands in for UnityEngine.GameObject: components, activity, tags/layers, Find and SendMessage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true, dontDestroy, inScene;
        /// <summary>
        /// Any int is accepted here; Unity reports an error for a layer outside 0 to 31.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws for a tag that is not defined
        /// in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            Engine.AddToScene(this);
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool template)
        {
            this.name = name;
            AddRaw(typeof(Transform));
        }

        public GameObject gameObject { get { return this; } }
        public Transform transform { get { return (Transform)components[0]; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && (transform.parentT is null || transform.parentT.go.activeInHierarchy); } }
        internal bool Live { get { return inScene && !destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = Live;
            active = value;
            if (was != Live) Engine.ActivationChanged(this, !was);
        }
        public void SetActiveRecursively(bool state)
        {
            foreach (var t in transform.children.ToArray()) t.go.SetActiveRecursively(state);
            SetActive(state);
        }

        internal Component AddRaw(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            return c;
        }
        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            // Only the first type of each RequireComponent attribute is added here; Unity also
            // adds the second and third types.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = AddRaw(type);
            if (Live) Engine.Activate(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>(); Collect(l, includeInactive, false, true); return l.Count > 0 ? l[0] : default;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); Collect(l, includeInactive, false, false); return l.ToArray(); }
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t is not null; t = t.parentT)
                if (t.go.activeInHierarchy && t.go.GetComponent(typeof(T)) is Component c) return (T)(object)c;
            return default;
        }
        // Self first, then children depth-first; inactive objects skipped unless asked for.
        void Collect<T>(List<T> list, bool inactive, bool selfOnly, bool first)
        {
            if (!inactive && !activeInHierarchy) return;
            foreach (var c in components) if (!c.destroyed && c is T x) { list.Add(x); if (first) return; }
            if (selfOnly) return;
            foreach (var ch in transform.children)
            {
                ch.go.Collect(list, inactive, false, first);
                if (first && list.Count > 0) return;
            }
        }

        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            if (rootOnly) name = name.Substring(1);
            int slash = name.IndexOf('/');
            string head = slash < 0 ? name : name.Substring(0, slash);
            foreach (var go in Engine.scene)
            {
                if (go.destroyed || go.name != head || (rootOnly && go.transform.parentT is not null)) continue;
                var t = slash < 0 ? go.transform : go.transform.Find(name.Substring(slash + 1));
                if (t is not null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.scene.FindAll(go => !go.destroyed && go.tag == tag && go.activeInHierarchy).ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null); }
        public void SendMessage(string methodName, object value)
        {
            if (!Live) return;
            foreach (var c in components.ToArray())
                if (!c.destroyed) Engine.Call(c, methodName, value is null ? Array.Empty<object>() : new[] { value });
        }
    }
}
