// Stand-in for the Unity engine: Resources, reading the assets that the project ships in its
// Resources folder (copied beside the program). Plain forms: text files are TextAssets; a ".prefab"
// file is a JSON GameObject hierarchy ({"name", "active", "components": [{"type", "fields"}],
// "children"}); a ".asset" file is a JSON ScriptableObject or AnimationClip ({"type", "fields"}); any
// other file is an art placeholder (Sprite, Texture2D, Material, ...) with its name. In "fields", a
// UnityEngine.Object field (or array element) takes a Resources path, or "./Child/Path" for an object
// inside the same prefab ("./" is the root); a Dictionary field (as FullInspector keeps them) is a
// JSON object whose keys are read like values; a plain object value may name a derived class in
// "$type", as FullInspector's serializer writes it.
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
        public string text { get; internal set; }
        /// <summary>
        /// Re-encodes the loaded text as UTF-8 instead of giving the file's own bytes as Unity
        /// does. LoadFile reads every text extension, ".bytes" included, with File.ReadAllText, so
        /// a binary file that is not valid UTF-8 comes back altered.
        /// </summary>
        public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(text); } }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Material : Object
    {
        public Color color = Color.white;
    }
    public class Mesh : Object { }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        static readonly string[] TextExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml" };
        public static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Reset() { s_cache.Clear(); }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type type)
        {
            string key = path + "|" + type.FullName;
            if (s_cache.TryGetValue(key, out Object cached) && cached) return cached;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f))
            {
                Object asset = LoadFile(file, type);
                if (asset != null) { s_cache[key] = asset; return asset; }
            }
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).OrderBy(f => f)
                .Select(f => Load(Path.Combine(path, Path.GetFileNameWithoutExtension(f)), typeof(T)) as T)
                .Where(a => a != null).Distinct().ToArray();
        }
        static Object LoadFile(string file, Type type)
        {
            string ext = Path.GetExtension(file);
            string name = Path.GetFileNameWithoutExtension(file);
            if (ext == ".prefab")
                return type.IsAssignableFrom(typeof(GameObject)) ? LoadPrefab(file) : null;
            if (ext == ".asset")
            {
                JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
                Type t = FindType(json.GetProperty("type").GetString());
                if (!type.IsAssignableFrom(t)) return null;
                var so = (Object)Activator.CreateInstance(t, true);
                so.name = name;
                if (json.TryGetProperty("fields", out JsonElement fields)) SetFields(so, fields, null);
                EngineLoop.CallMessage(so, "Awake");
                EngineLoop.CallMessage(so, "OnEnable");
                return so;
            }
            if (TextExtensions.Contains(ext))
                return type.IsAssignableFrom(typeof(TextAsset)) ? new TextAsset { name = name, text = File.ReadAllText(file) } : null;
            if (type == typeof(Object) || type.IsAbstract || !typeof(Object).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
                return null;
            var placeholder = (Object)Activator.CreateInstance(type, true);
            placeholder.name = name;
            return placeholder;
        }

        static GameObject LoadPrefab(string file)
        {
            JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            var pending = new List<Action<GameObject>>();
            GameObject root = null;
            EngineLoop.BuildAsset(() => { root = BuildObject(json, pending); });
            foreach (var p in pending) p(root);
            return root;
        }

        static GameObject BuildObject(JsonElement json, List<Action<GameObject>> pending)
        {
            var go = new GameObject(json.TryGetProperty("name", out JsonElement n) ? n.GetString() : "GameObject");
            if (json.TryGetProperty("active", out JsonElement a)) go.m_activeSelf = a.GetBoolean();
            if (json.TryGetProperty("components", out JsonElement comps))
            {
                foreach (JsonElement c in comps.EnumerateArray())
                {
                    Component comp = go.AddComponent(FindType(c.GetProperty("type").GetString()));
                    if (c.TryGetProperty("fields", out JsonElement fields)) SetFields(comp, fields, pending);
                }
            }
            if (json.TryGetProperty("children", out JsonElement children))
                foreach (JsonElement c in children.EnumerateArray())
                    BuildObject(c, pending).transform.SetParent(go.transform, false);
            return go;
        }

        internal static Type FindType(string name)
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = asm.GetType(name);
                if (t != null) return t;
            }
            throw new InvalidOperationException("Unknown type in an asset: " + name);
        }

        static void SetFields(object target, JsonElement fields, List<Action<GameObject>> pending)
        {
            foreach (JsonProperty p in fields.EnumerateObject().Where(p => p.Name != "$type"))
            {
                FieldInfo f = Object.AllFields(target.GetType()).FirstOrDefault(x => x.Name == p.Name);
                if (f == null) throw new InvalidOperationException("No field " + p.Name + " on " + target.GetType());
                if (p.Value.ValueKind == JsonValueKind.String && p.Value.GetString().StartsWith("./") && pending != null)
                {
                    string path = p.Value.GetString().Substring(2);
                    pending.Add(root => f.SetValue(target, ResolveInPrefab(root, path, f.FieldType)));
                }
                else
                {
                    f.SetValue(target, Convert(p.Value, f.FieldType, pending));
                }
            }
        }

        static object ResolveInPrefab(GameObject root, string path, Type type)
        {
            Transform t = path == "" ? root.transform : root.transform.Find(path);
            if (type == typeof(GameObject)) return t.gameObject;
            return t.gameObject.GetComponent(type);
        }

        static object Convert(JsonElement v, Type type, List<Action<GameObject>> pending)
        {
            if (v.ValueKind == JsonValueKind.Null) return null;
            if (typeof(Object).IsAssignableFrom(type)) return Load(v.GetString(), type);
            if (type.IsEnum) return Enum.Parse(type, v.GetString());
            if (type == typeof(string)) return v.GetString();
            if (type == typeof(bool)) return v.GetBoolean();
            if (type == typeof(int)) return v.GetInt32();
            if (type == typeof(long)) return v.GetInt64();
            if (type == typeof(float)) return v.GetSingle();
            if (type == typeof(double)) return v.GetDouble();
            if (type.IsArray)
            {
                Type et = type.GetElementType();
                var items = v.EnumerateArray().Select(e => Convert(e, et, pending)).ToArray();
                Array arr = Array.CreateInstance(et, items.Length);
                for (int i = 0; i < items.Length; i++) arr.SetValue(items[i], i);
                int index = 0;
                foreach (JsonElement e in v.EnumerateArray())
                {
                    int k = index++;
                    if (pending != null && e.ValueKind == JsonValueKind.String && e.GetString().StartsWith("./"))
                        pending.Add(root => arr.SetValue(ResolveInPrefab(root, e.GetString().Substring(2), et), k));
                }
                return arr;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, type.GetGenericArguments()[0], pending));
                return list;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                Type[] kv = type.GetGenericArguments();
                var dict = (IDictionary)Activator.CreateInstance(type);
                foreach (JsonProperty e in v.EnumerateObject())
                    dict.Add(Convert(JsonSerializer.SerializeToElement(e.Name), kv[0], pending), Convert(e.Value, kv[1], pending));
                return dict;
            }
            object obj = Activator.CreateInstance(v.TryGetProperty("$type", out JsonElement t) ? FindType(t.GetString()) : type, true);
            SetFields(obj, v, pending);
            return obj;
        }
    }
}
