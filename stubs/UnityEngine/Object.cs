// Stands in for UnityEngine.Object (plus ScriptableObject and TextAsset): names,
// Instantiate as a deep copy of a hierarchy, Destroy at the end of the frame and "fake null".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";

        public string name
        {
            get { return this is Component c && c.go is not null ? c.go.name : objName; }
            set { if (this is Component c && c.go is not null) c.go.name = value; else objName = value; }
        }

        public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }

        internal Object RawClone() { return (Object)MemberwiseClone(); }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj is not null && !obj.destroyed) Engine.destroyQueue.Add((obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.go;
            // A child object marks its root here without a message; Unity works only on root
            // objects and warns for a child.
            if (go is not null) go.transform.root.go.dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type) { var all = FindObjectsOfType(type); return all.Length > 0 ? all[0] : null; }
        public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (var go in Engine.scene.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }
        public static Object Instantiate(Object original) { return Clone(original, false, default, default); }

        static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src is null)
            {
                // A non-scene object gets a shallow copy here, so its lists and other reference
                // fields stay shared with the original. Unity's copy of a ScriptableObject gets
                // its own serialized data.
                var o = original.RawClone();
                o.destroyed = false;
                o.name = original.name + "(Clone)";
                return o;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(src, map);
            root.objName = src.name + "(Clone)";
            foreach (var copy in new List<object>(map.Values)) FixFields(copy, map);
            Transform st = src.transform, rt = root.transform;
            rt.parentT = null;
            rt.localPosition = place ? position : st.position;
            rt.localRotation = place ? rotation : st.rotation;
            Engine.AddToScene(root);
            return map[original] as Object;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var go = (GameObject)src.RawClone();
            go.dontDestroy = false;
            map[src] = go;
            go.components = new List<Component>();
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                // Every field is copied here, including private and NonSerialized ones. Unity's
                // Instantiate carries over only serialized fields and leaves the others at their
                // initializer values.
                var cc = (Component)c.RawClone();
                cc.go = go;
                cc.awoken = cc.started = cc.enabledCalled = false;
                map[c] = cc;
                go.components.Add(cc);
            }
            var t = go.transform;
            t.children = new List<Transform>();
            foreach (var ch in src.transform.children)
            {
                var cg = CopyTree(ch.go, map);
                cg.transform.parentT = t;
                t.children.Add(cg.transform);
            }
            return go;
        }

        // Re-points every field (of the whole class chain) that refers into the copied hierarchy.
        static void FixFields(object obj, Dictionary<object, object> map)
        {
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.DeclaringType == typeof(GameObject) && f.Name == "components") continue;
                    if (f.DeclaringType == typeof(Transform) && f.Name == "children") continue;
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string)) continue;
                    var v = f.GetValue(obj);
                    var nv = CopyValue(v, map);
                    if (!ReferenceEquals(v, nv)) f.SetValue(obj, nv);
                }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v is null || v is string || v is Delegate || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var m)) return m;
            if (v is Object) return v;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                for (int i = 0; i < na.Length; i++) na.SetValue(CopyValue(na.GetValue(i), map), i);
                return na;
            }
            var type = v.GetType();
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map));
                return nl;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType)
            {
                var n = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                map[v] = n;
                FixFields(n, map);
                return n;
            }
            return v;
        }
    }

    public class ScriptableObject : Object { }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; internal set; } = "";
    }
}
