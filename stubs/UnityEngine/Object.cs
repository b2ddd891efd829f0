// Stand-in for the Unity engine (host program, not rebuilt): objects, game objects, components,
// behaviours with coroutines and Invoke, and transforms.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool dead;
        public virtual string name { get => _name; set => _name = value; }
        internal virtual bool Dead => dead;
        static bool Null(Object o) => (object)o == null || o.Dead;
        public static implicit operator bool(Object o) => !Null(o);
        public static bool operator ==(Object a, Object b) => Null(a) || Null(b) ? Null(a) && Null(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        public static Object Instantiate(Object original) => Engine.Clone(original, null, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, default);
        /// <summary>
        /// Objects other than game objects and components are ignored here, whereas Unity destroys
        /// them too.
        /// </summary>
        public static void Destroy(Object o) { if (o is GameObject || o is Component) Engine.destroys.Add(o); }
        public static void DontDestroyOnLoad(Object o) { var g = o as GameObject ?? (o as Component)?.gameObject; if (g != null) g.keep = true; }
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var r = new List<T>();
            foreach (var g in Engine.all)
                if (!g.dead && g.activeInHierarchy) foreach (var c in g.comps) if (c is T t) r.Add(t);
            return r.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> comps = new();
        internal bool active = true, keep, prefab;
        public string tag = "Untagged";
        public Transform transform { get; }
        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { go = this };
            comps.Add(transform);
            Engine.all.Add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { active = value; if (value) Engine.Activate(this); }
        public T AddComponent<T>() where T : Component => (T)Engine.Add(this, typeof(T));
        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public T GetComponentInChildren<T>() { var a = GetComponentsInChildren<T>(); return a.Length > 0 ? a[0] : default; }
        public T[] GetComponentsInChildren<T>() { var r = new List<T>(); Collect(r); return r.ToArray(); }
        void Collect<T>(List<T> r)
        {
            if (!activeInHierarchy) return;
            foreach (var c in comps) if (c is T t) r.Add(t);
            foreach (var ch in transform.children) ch.gameObject.Collect(r);
        }
        public static GameObject Find(string path)
        {
            var parts = path.Split('/');
            foreach (var g in Engine.all)
            {
                if (g.dead || !g.activeInHierarchy) continue;
                var t = g.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i]) { t = t.parent; i--; }
                if (i < 0) return g;
            }
            return null;
        }
        public void SendMessage(string methodName, object value = null) { foreach (var c in comps.ToArray()) Engine.Send(c, methodName, value); }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        internal int born;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        internal override bool Dead => dead || go == null || go.dead;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.routines.Add(c);
            c.Step();
            return c;
        }
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + time));
    }

    public class Transform : Component, IEnumerable
    {
        internal List<Transform> children = new();
        Transform _parent;
        internal Quaternion rot;
        public Vector3 localPosition, localScale = Vector3.one;
        public Vector3 position
        {
            // Only adds the parent's position: unlike Unity, the parent's rotation and scale are
            // not applied.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
        public Quaternion rotation
        {
            // Adds Euler angles instead of taking Unity's quaternion product; the two agree only
            // for turns about a single axis.
            get => _parent == null ? rot : Quaternion.Euler(_parent.rotation.eulerAngles + rot.eulerAngles);
            set => rot = _parent == null ? value : Quaternion.Euler(value.eulerAngles - _parent.rotation.eulerAngles);
        }
        public Transform parent { get => _parent; set => SetParent(value); }
        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion r = rotation;
            Attach(p);
            position = pos;
            rotation = r;
            Engine.Activate(go);
        }
        internal void Attach(Transform p)
        {
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
        }
        internal IEnumerable<GameObject> Tree() => new[] { go }.Concat(children.SelectMany(c => c.Tree()));
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        /// <summary>
        /// relativeTo is ignored and the turn is added to the local Euler angles, whereas Unity
        /// honours the given space.
        /// </summary>
        public void Rotate(Vector3 axis, float angle, Space relativeTo) => rot = Quaternion.Euler(rot.eulerAngles + axis * angle);
    }
}
