// Stands in for UnityEngine.JsonUtility: System.Text.Json on public fields ([NonSerialized] and
// properties left out, as Unity's serializer does).
using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions plain = Options(false), pretty = Options(true);

        internal static JsonSerializerOptions Options(bool indented)
        {
            // Only public fields are written here. Unity's JsonUtility also writes private fields
            // marked SerializeField, which this stub leaves out.
            var resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(ti =>
            {
                if (ti.Kind != JsonTypeInfoKind.Object) return;
                for (int i = ti.Properties.Count - 1; i >= 0; i--)
                    if (ti.Properties[i].AttributeProvider is PropertyInfo || (ti.Properties[i].AttributeProvider is FieldInfo fi && fi.IsDefined(typeof(NonSerializedAttribute))))
                        ti.Properties.RemoveAt(i);
            });
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                TypeInfoResolver = resolver,
                NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
            };
        }

        public static string ToJson(object obj, bool prettyPrint) { return obj is null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : plain); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, plain); }
    }
}
