// Stand-in for Unity's prefabs, scenes and Resources (UnityEngine): objects read from the JSON format
// of the project's design, and Instantiate's copy of a hierarchy with its serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        internal static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        // A prefab is the same asset object on every call; a sprite or clip is a blank placeholder named after its path.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (!loaded.TryGetValue(path, out var asset))
            {
                if (systemTypeInstance == typeof(GameObject))
                    asset = Prefabs.Load(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")), path.Split('/').Last());
                else
                {
                    asset = (Object)Activator.CreateInstance(systemTypeInstance);
                    asset.name = path;
                }
                loaded[path] = asset;
            }
            return asset;
        }

        public static Object Load(string path) => Load(path, typeof(GameObject));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
    }

    internal static class Prefabs
    {
        // Component classes by name: the engine's and the game's (Unity's Assembly-CSharp).
        static Dictionary<string, Type> types = typeof(Object).Assembly.GetTypes().Concat(Assembly.Load("Assembly-CSharp").GetTypes())
            .Where(t => typeof(Component).IsAssignableFrom(t)).ToDictionary(t => t.Name);
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly) yield return f;
        }

        // A component or [Serializable] object, built even without a parameterless constructor; its serialized lists are never null.
        internal static object Create(Type type)
        {
            var o = type.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(type) : RuntimeHelpers.GetUninitializedObject(type);
            foreach (var f in Serialized(type))
                if (f.GetValue(o) == null && IsList(f.FieldType)) f.SetValue(o, NewList(f.FieldType, new List<object>()));
            return o;
        }

        static bool IsList(Type t) => t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);

        static IList NewList(Type t, List<object> items)
        {
            var list = t.IsArray ? Array.CreateInstance(t.GetElementType(), items.Count) : (IList)Activator.CreateInstance(t);
            for (int i = 0; i < items.Count; i++)
                if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
            return list;
        }

        // A prefab: one object, "/" its root. A scene: a list of roots, its paths starting at a root's name.
        internal static GameObject Load(string json, string name)
        {
            var todo = new List<(Component, JsonElement)>();
            var root = Build(JsonDocument.Parse(json).RootElement, null, true, todo, name);
            todo.ForEach(c => SetFields(c.Item1, c.Item2, path => path == "/" ? root : root.transform.Find(path.Substring(1)).gameObject));
            return root;
        }

        internal static void LoadScene(string json)
        {
            var todo = new List<(Component, JsonElement)>();
            var roots = JsonDocument.Parse(json).RootElement.EnumerateArray().Select(e => Build(e, null, false, todo, null)).ToList();
            GameObject.roots.AddRange(roots.Select(r => r.transform));
            todo.ForEach(c => SetFields(c.Item1, c.Item2, path =>
            {
                var parts = path.Substring(1).Split('/', 2);
                var root = roots.First(r => r.name == parts[0]);
                return parts.Length == 1 ? root : root.transform.Find(parts[1]).gameObject;
            }));
            roots.ForEach(GameObject.Refresh);
        }

        static GameObject Build(JsonElement e, Transform parent, bool asset, List<(Component, JsonElement)> todo, string name)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : name) { asset = asset };
            go.activeSelf = !e.TryGetProperty("active", out var active) || active.GetBoolean();
            if (e.TryGetProperty("components", out var components))
                foreach (var c in components.EnumerateArray())
                {
                    var type = types[c.GetProperty("type").GetString()];
                    todo.Add((type == typeof(RectTransform) ? go.ReplaceTransform() : go.Add(type), c));
                }
            go.transform.SetParentLink(parent);
            if (e.TryGetProperty("children", out var children))
                foreach (var child in children.EnumerateArray()) Build(child, go.transform, asset, todo, null);
            return go;
        }

        // Sets the serialized fields that a JSON object names (a component entry's "type" aside).
        static void SetFields(object o, JsonElement json, Func<string, GameObject> find)
        {
            foreach (var p in json.EnumerateObject().Where(p => p.Name != "type"))
            {
                var f = Serialized(o.GetType()).First(x => x.Name == p.Name);
                f.SetValue(o, Value(p.Value, f.FieldType, find));
            }
        }

        static object Value(JsonElement j, Type t, Func<string, GameObject> find)
        {
            GameObject Ref(string path) => path.StartsWith("/") ? find(path) : (GameObject)Resources.Load(path);
            if (t == typeof(string)) return j.GetString();
            if (t == typeof(int)) return j.GetInt32();
            if (t == typeof(float)) return j.GetSingle();
            if (t == typeof(bool)) return j.GetBoolean();
            if (t.IsEnum) return Enum.Parse(t, j.GetString());
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
            {
                var v = j.EnumerateArray().Select(x => x.GetSingle()).Concat(new[] { 0f, t == typeof(Color) ? 1f : 0f }).ToArray();
                return t == typeof(Color) ? new Color(v[0], v[1], v[2], v[3]) : t == typeof(Vector2) ? new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v[2]);
            }
            if (t == typeof(GameObject)) return Ref(j.GetString());
            if (typeof(Component).IsAssignableFrom(t)) return Ref(j.GetString()).GetComponent(t);
            if (typeof(Object).IsAssignableFrom(t)) return Resources.Load(j.GetString(), t);
            if (typeof(UnityEventBase).IsAssignableFrom(t))
            {
                var e = (UnityEventBase)Create(t);
                foreach (var c in j.EnumerateArray())
                {
                    var arg = c.TryGetProperty("arg", out var a) ? (a.ValueKind == JsonValueKind.String ? a.GetString() : a.GetRawText()) : null;
                    bool isPath = arg != null && arg.StartsWith("/");
                    e.calls.Add(new PersistentCall { target = find(c.GetProperty("target").GetString()), method = c.GetProperty("method").GetString(), arg = isPath ? null : arg, argObject = isPath ? find(arg) : null });
                }
                return e;
            }
            if (IsList(t))
            {
                var type = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                return NewList(t, j.EnumerateArray().Select(x => Value(x, type, find)).ToList());
            }
            var o = Create(t);
            SetFields(o, j, find);
            return o;
        }

        // Clones the hierarchy: serialized fields deep-copied, references into it pointing at the clones, others kept.
        internal static T Instantiate<T>(T original) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var clone = Clone(source, null, map);
            foreach (var pair in map.Where(p => p.Key is Component).ToList())
                foreach (var f in Serialized(pair.Key.GetType()))
                    f.SetValue(pair.Value, Copy(f.GetValue(pair.Key), map));
            clone.name = source.name + "(Clone)";
            GameObject.roots.Add(clone.transform);
            GameObject.Refresh(clone);
            return (T)map[original];
        }

        static GameObject Clone(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { activeSelf = source.activeSelf };
            map[source] = go;
            foreach (var c in source.components)
                map[c] = c is RectTransform ? go.ReplaceTransform() : c is Transform ? go.transform : go.Add(c.GetType());
            go.transform.SetParentLink(parent);
            foreach (var child in source.transform.children) Clone(child.gameObject, go.transform, map);
            return go;
        }

        static object Copy(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType) return value;
            if (value is Object o) return map.TryGetValue(o, out var clone) ? clone : o;
            var t = value.GetType();
            if (value is IList list) return NewList(t, list.Cast<object>().Select(x => Copy(x, map)).ToList());
            var result = Create(t);
            foreach (var f in Serialized(t)) f.SetValue(result, Copy(f.GetValue(value), map));
            return result;
        }
    }
}
