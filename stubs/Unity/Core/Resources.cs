// Stand-in for Unity's UnityEngine.Resources, TextAsset and JsonUtility. Resources.Load reads src/Resources:
// a view JSON gives a prefab (a template GameObject, built once), a data file a TextAsset; sounds, textures,
// sprites and atlases, which have no files here, are blank objects of the asked type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;
        public TextAsset(string text) { content = text ?? ""; }
        public string text => content;
        public override string ToString() => content;
    }

    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var type = systemTypeInstance ?? typeof(Object);
            path = (path ?? "").Replace('\\', '/').Trim('/');
            var key = (path.ToLowerInvariant(), type);
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            var obj = Find(path, type);
            if (obj != null) cache[key] = obj;
            return obj;
        }
        static Object Find(string path, Type type)
        {
            string file = Views.ResourceFile(path);
            bool wantsObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (file != null && file.EndsWith(".json") && !path.StartsWith("Json/", StringComparison.OrdinalIgnoreCase)
                && type != typeof(TextAsset) && Views.IsView(file))
            {
                var go = Views.Prefab(path, file);
                if (type.IsInstanceOfType(go)) return go;
                return wantsObject ? go.GetComponent(type) : null;
            }
            if (file != null)
            {
                if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
                return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
            }
            // No file: sounds, textures, sprites and atlases are blank objects of the asked type.
            if (type == typeof(Object) || type == typeof(GameObject) || type.IsAbstract) return null;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (typeof(Component).IsAssignableFrom(type))
            {
                Engine.offstage++;
                try { return new GameObject(name).AddComponent(type); } finally { Engine.offstage--; }
            }
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }
    }

    // Public fields (and [SerializeField] private ones) of [Serializable] classes; arrays, lists, nested classes.
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
        public static object FromJson(string json, Type type)
        {
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            var obj = Activator.CreateInstance(type, true);
            Fill(obj, doc.RootElement);
            return obj;
        }
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsNotSerialized && !f.IsInitOnly) yield return f;
        }
        static void Fill(object obj, JsonElement e)
        {
            if (e.ValueKind != JsonValueKind.Object) return;
            foreach (var f in Fields(obj.GetType()))
                if (e.TryGetProperty(f.Name, out var v)) f.SetValue(obj, Value(v, f.FieldType, f.GetValue(obj)));
        }
        static object Value(JsonElement e, Type t, object current)
        {
            if (e.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            // An enum field here also accepts its member name as a string, matched without regard
            // to case, or an integer; Unity's JsonUtility writes and reads enums only as their
            // integer value.
            if (t.IsEnum) return e.ValueKind == JsonValueKind.String ? Enum.Parse(t, e.GetString(), true) : Enum.ToObject(t, e.GetInt64());
            if (t.IsPrimitive || t == typeof(decimal))
            {
                double d = e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble();
                return Convert.ChangeType(t == typeof(float) || t == typeof(double) ? d : Math.Truncate(d), t);
            }
            if (t.IsArray)
            {
                if (e.ValueKind != JsonValueKind.Array) return Array.CreateInstance(t.GetElementType(), 0);
                var items = e.EnumerateArray().ToList();
                var a = Array.CreateInstance(t.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; i++) a.SetValue(Value(items[i], t.GetElementType(), null), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var x in e.EnumerateArray()) list.Add(Value(x, t.GetGenericArguments()[0], null));
                return list;
            }
            var obj = current ?? Activator.CreateInstance(t, true);
            Fill(obj, e);
            return obj;
        }
    }
}
