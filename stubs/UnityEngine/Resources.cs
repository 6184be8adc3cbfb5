// Stands in for UnityEngine.Resources: loads the files under <app>/Resources/. A <path>.json is a
// ScriptableObject (root "type" names one) or a prefab description (kept as a template outside
// the scene); .csv/.txt a TextAsset; .mat a blank Material. Build() is the prefab builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly List<Component> autoAdded = new List<Component>();
        static readonly string[] exts = { ".json", ".csv", ".txt", ".mat" };
        internal static readonly JsonSerializerOptions DataOptions = JsonUtility.Options(false);

        static Resources() { DataOptions.Converters.Add(new JsonStringEnumConverter()); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string b = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            foreach (var ext in exts)
            {
                if (!cache.TryGetValue(path + ext, out var o))
                {
                    if (!File.Exists(b + ext)) continue;
                    string text = File.ReadAllText(b + ext), name = Path.GetFileName(path);
                    o = ext == ".json" ? FromJson(text, name) : ext == ".mat" ? new Material() : new TextAsset(text);
                    if (ext != ".json") o.name = name;
                    cache[path + ext] = o;
                }
                if (type.IsInstanceOfType(o)) return o;
            }
            return null;
        }
        /// <summary>
        /// The body is empty and the return type is void, unlike Unity, whose version unloads
        /// assets no longer referenced and returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
        internal static void Clear() { cache.Clear(); }

        static Object FromJson(string json, string name)
        {
            using (var doc = JsonDocument.Parse(json))
                if (doc.RootElement.TryGetProperty("type", out var tn) && FindType(tn.GetString(), typeof(ScriptableObject)) is Type t)
                {
                    var so = (Object)JsonSerializer.Deserialize(json, t, DataOptions);
                    so.name = name;
                    return so;
                }
            var go = Build(json, true);
            if (go.name == "") go.name = name;
            return go;
        }

        // Builds a prefab description: a template (outside the scene) or a live scene object.
        public static GameObject Build(string json, bool template)
        {
            using var doc = JsonDocument.Parse(json);
            var sets = new List<Action<GameObject>>();
            var root = Node(doc.RootElement, null, template, sets);
            autoAdded.Clear();
            foreach (var set in sets) set(root);
            if (!template) Engine.AddToScene(root);
            return root;
        }

        static GameObject Node(JsonElement e, Transform parent, bool template, List<Action<GameObject>> sets)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "", template);
            var tr = go.transform;
            if (parent is not null) { tr.parentT = parent; parent.children.Add(tr); }
            foreach (var p in e.EnumerateObject())
                switch (p.Name)
                {
                    case "layer": go.layer = p.Value.GetInt32(); break;
                    case "tag": go.tag = p.Value.GetString(); break;
                    case "active": go.active = p.Value.GetBoolean(); break;
                    case "position": tr.localPosition = (Vector3)Convert(p.Value, typeof(Vector3), null); break;
                    case "rotation": tr.localRotation = (Quaternion)Convert(p.Value, typeof(Quaternion), null); break;
                    case "scale": tr.localScale = (Vector3)Convert(p.Value, typeof(Vector3), null); break;
                    case "children": foreach (var ch in p.Value.EnumerateArray()) Node(ch, tr, template, sets); break;
                    case "components":
                        foreach (var item in p.Value.EnumerateArray())
                        {
                            string tn = item.GetProperty("type").GetString();
                            var type = FindType(tn, typeof(Component));
                            if (type is null) { Console.Error.WriteLine("prefab: no component type " + tn); continue; }
                            // a component already added for a [RequireComponent] is the one listed
                            Component c = type == typeof(Transform) ? tr : autoAdded.Find(x => x.go == go && x.GetType() == type);
                            if (c is null) c = Add(go, type); else autoAdded.Remove(c);
                            var values = item.Clone();
                            sets.Add(root => SetMembers(c, values, root));
                        }
                        break;
                }
            return go;
        }

        static Component Add(GameObject go, Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && go.GetComponent(r.m_Type0) == null) autoAdded.Add(Add(go, r.m_Type0));
            return go.AddRaw(type);
        }

        static void SetMembers(object target, JsonElement values, GameObject root)
        {
            foreach (var p in values.EnumerateObject())
            {
                if (p.Name == "type") continue;
                MemberInfo m = null;
                for (var t = target.GetType(); t is not null && m is null; t = t.BaseType)
                {
                    const BindingFlags f = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                    var pi = t.GetProperty(p.Name, f);
                    m = (MemberInfo)t.GetField(p.Name, f) ?? (pi is not null && pi.CanWrite ? pi : null);
                }
                try
                {
                    if (m is FieldInfo f) f.SetValue(target, Convert(p.Value, f.FieldType, root));
                    else if (m is PropertyInfo pr) pr.SetValue(target, Convert(p.Value, pr.PropertyType, root));
                    else Console.Error.WriteLine("prefab: no member " + p.Name + " on " + target.GetType().Name);
                }
                catch (Exception ex) { Console.Error.WriteLine("prefab: " + target.GetType().Name + "." + p.Name + ": " + (ex.InnerException ?? ex).Message); }
            }
        }

        static float[] Floats(JsonElement v) { return v.EnumerateArray().Select(x => x.GetSingle()).ToArray(); }
        static float At(float[] a, int i, float d) { return i < a.Length ? a[i] : d; }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
            if (t.IsPrimitive) return System.Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture);
            if (t == typeof(Vector3)) { var a = Floats(v); return new Vector3(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0)); }
            if (t == typeof(Vector2)) { var a = Floats(v); return new Vector2(At(a, 0, 0), At(a, 1, 0)); }
            if (t == typeof(Quaternion)) { var a = Floats(v); return Quaternion.Euler(new Vector3(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0))); }
            if (t == typeof(Color)) { var a = Floats(v); return new Color(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 1)); }
            if (t == typeof(Rect)) { var a = Floats(v); return new Rect(At(a, 0, 0), At(a, 1, 0), At(a, 2, 0), At(a, 3, 0)); }
            if (typeof(GameObject).IsAssignableFrom(t) || typeof(Component).IsAssignableFrom(t))
            {
                string path = v.GetString();
                var tr = path == "" ? root.transform : root.transform.Find(path);
                if (tr is null) { Console.Error.WriteLine("prefab: no child " + path + " under " + root.name); return null; }
                return t == typeof(GameObject) ? tr.go : tr.go.GetComponent(t);
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                string path = v.GetString();
                var o = Load(path, t);
                if (o is null)
                {
                    o = (Object)(t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) is ConstructorInfo ci
                        ? ci.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t));
                    o.name = path;
                }
                return o;
            }
            if (t.IsArray)
            {
                var items = v.EnumerateArray().ToList();
                var arr = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) arr.SetValue(Convert(items[i], t.GetElementType(), root), i);
                return arr;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in v.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0], root));
                return list;
            }
            if (v.ValueKind == JsonValueKind.Object && !t.IsAbstract && !t.IsInterface)
            {
                var o = Activator.CreateInstance(t, true);
                SetMembers(o, v, root);
                return o;
            }
            return JsonSerializer.Deserialize(v.GetRawText(), t, DataOptions);
        }

        // A class by name (or full name): Assembly-CSharp first, then Stubs, then the rest.
        internal static Type FindType(string name, Type baseType)
        {
            if (types.TryGetValue(name, out var found) && baseType.IsAssignableFrom(found)) return found;
            try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
            var asms = AppDomain.CurrentDomain.GetAssemblies()
                .OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : a.GetName().Name == "Stubs" ? 1 : 2);
            foreach (var a in asms)
            {
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { ts = ex.Types.Where(x => x != null).ToArray(); }
                foreach (var t in ts)
                    if ((t.Name == name || t.FullName == name) && baseType.IsAssignableFrom(t)) return types[name] = t;
            }
            return null;
        }
    }
}
