// Stand-in for the Unity engine (UnityEngine): objects, components, transforms, the life cycle
// (Awake, OnEnable, Start, Update), coroutines and SendMessage, as the game's scripts use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Prefabs.Instantiate(original);

        public static void Destroy(Object obj)
        {
            if (obj is GameObject go && !go.destroyed) GameObject.pendingDestroy.Add(go);
        }
    }

    public sealed class GameObject : Object
    {
        internal static List<Transform> roots = new List<Transform>();
        internal static List<GameObject> pendingDestroy = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        internal bool asset, live;

        public Transform transform { get; private set; }
        public bool activeSelf { get; internal set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        internal GameObject(string name)
        {
            this.name = name;
            SetTransform(new Transform());
        }

        internal void SetTransform(Transform t)
        {
            components.Remove(transform);
            components.Insert(0, t);
            t.gameObject = this;
            transform = t;
        }

        internal RectTransform ReplaceTransform()
        {
            var rt = new RectTransform();
            SetTransform(rt);
            return rt;
        }

        internal Component Add(Type type)
        {
            var c = (Component)Prefabs.Create(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        internal Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Tree(true).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found) return found;
            return default;
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) b.Call(methodName, value);
        }

        // Finds an active object in the scene by name, or by path with '/'.
        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                var parts = name.TrimStart('/').Split('/', 2);
                var root = roots.FirstOrDefault(r => r.gameObject.name == parts[0]);
                var found = parts.Length == 1 ? root : root?.Find(parts[1]);
                return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
            }
            return LiveObjects().FirstOrDefault(g => g.name == name);
        }

        internal static IEnumerable<GameObject> LiveObjects() => roots.ToList().SelectMany(r => r.gameObject.Tree(true));

        internal IEnumerable<GameObject> Tree(bool activeOnly)
        {
            if (activeOnly && !activeInHierarchy) yield break;
            yield return this;
            foreach (var child in transform.children.ToList())
                foreach (var g in child.gameObject.Tree(activeOnly)) yield return g;
        }

        // Wakes and enables what has become active in the scene, and stops the coroutines of what no longer is.
        internal static void Refresh(GameObject top)
        {
            foreach (var g in top.Tree(false).ToList())
            {
                bool now = !g.asset && !g.destroyed && g.activeInHierarchy;
                if (now == g.live) continue;
                g.live = now;
                if (!now)
                {
                    MonoBehaviour.routines.RemoveAll(r => r.owner.gameObject == g);
                    continue;
                }
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!b.awoken)
                    {
                        b.awoken = true;
                        b.Call("Awake");
                    }
                    if (b.enabled) b.Call("OnEnable");
                }
            }
        }

        internal static IEnumerable<MonoBehaviour> LiveBehaviours() =>
            LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal void MarkDestroyed()
        {
            foreach (var g in Tree(false))
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        internal static void DestroyPending()
        {
            foreach (var go in pendingDestroy.ToList())
            {
                go.transform.Siblings.Remove(go.transform);
                go.MarkDestroyed();
                Refresh(go);
            }
            pendingDestroy.Clear();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public string method;
            public int frame;
            public float wakeAt;
        }

        internal static List<Routine> routines = new List<Routine>();
        internal bool awoken, started;

        internal object Call(string methodName, params object[] args)
        {
            var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method?.Invoke(this, method.GetParameters().Length == 0 ? null : args);
        }

        public void StartCoroutine(IEnumerator routine) => Step(new Routine { owner = this, body = routine });

        // A method that returns void just runs, as in Unity.
        public void StartCoroutine(string methodName)
        {
            if (Call(methodName) is IEnumerator routine) Step(new Routine { owner = this, body = routine, method = methodName });
        }

        public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(r => r.body == routine);
        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.owner == this && r.method == methodName);

        internal static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.frame = Time.frameCount;
            r.wakeAt = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            routines.Add(r);
        }

        internal static void ResumeRoutines()
        {
            foreach (var r in routines.ToList())
                if (routines.Contains(r) && r.frame < Time.frameCount && Time.time >= r.wakeAt - 1e-4f) Step(r);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent => parentTransform;
        internal List<Transform> Siblings => parentTransform != null ? parentTransform.children : GameObject.roots;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        internal void SetParentLink(Transform p)
        {
            parentTransform = p;
            p?.children.Add(this);
        }

        // Keeps the world position, as Unity does.
        public void SetParent(Transform p)
        {
            var world = position;
            Siblings.Remove(this);
            parentTransform = p;
            Siblings.Add(this);
            position = world;
            GameObject.Refresh(gameObject);
        }

        // Finds a child by name or path, inactive ones too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.gameObject.name == part)) == null) return null;
            return t;
        }

        public int GetSiblingIndex() => Siblings.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            var siblings = Siblings;
            siblings.Remove(this);
            siblings.Insert(Math.Clamp(index, 0, siblings.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 offsetMin;
        public Vector2 offsetMax;
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
