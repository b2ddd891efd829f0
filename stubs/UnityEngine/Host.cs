// Stand-in for the Unity engine (host program, not rebuilt): the host API that runs frames, scenes and
// input, the engine's own state, message sending, Instantiate's copying, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static Action<string> Print;
        public static bool quit;
        public static List<string> AndroidCalls = new();
        public static Dictionary<string, object> Prefs { get; } = new();
        public static List<GameObject> Objects => Engine.all.FindAll(g => !g.dead);

        public static void Reset()
        {
            foreach (var g in Engine.all.Concat(Engine.prefabs)) g.dead = true;
            Engine.all.Clear(); Engine.prefabs.Clear(); Engine.comps.Clear(); Engine.scenes.Clear();
            Engine.destroys.Clear(); Engine.routines.Clear(); Engine.invokes.Clear(); Engine.touching.Clear();
            Engine.time = 0; Engine.frame = 0; Engine.scene = -1; Engine.load = -1; Time.deltaTime = 0;
            Input.Clear();
            Prefs.Clear(); AndroidCalls = new(); quit = false;
            Random.rng = new System.Random(0);
            Screen.width = 1024; Screen.height = 768;
            Physics.gravity = new Vector3(0, -9.81f, 0);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static void AddScene(string name, Action build) => Engine.scenes.Add((name, build));

        public static void Frame(float dt) => Engine.Frame(dt);

        public static void Wait(float seconds) { for (int n = (int)Math.Ceiling(seconds * 60 - 1e-3); n > 0; n--) Engine.Frame(1f / 60); }

        public static void LoadNow(int index) => Engine.Load(index);

        public static GameObject Prefab(GameObject root)
        {
            foreach (var g in root.transform.Tree())
            {
                g.prefab = true;
                Engine.all.Remove(g);
                Engine.comps.RemoveAll(c => c.go == g);
                Engine.prefabs.Add(g);
            }
            return root;
        }

        public static void Mouse(float x, float y) => Input.nextPos = new Vector3(x, y, 0);
        public static void Button(bool held) => Input.nextHeld = held;
        public static void Touch(TouchPhase phase, float x, float y) => Input.nextTouch = new Touch { phase = phase, position = new Vector2(x, y) };
        public static void Key(KeyCode key) => Input.nextKeys.Add(key);
    }

    internal static class Engine
    {
        internal static List<GameObject> all = new(), prefabs = new();
        internal static List<Component> comps = new();
        internal static List<(string name, Action build)> scenes = new();
        internal static List<Object> destroys = new();
        internal static List<Coroutine> routines = new();
        internal static List<(MonoBehaviour mb, string name, double at)> invokes = new();
        internal static HashSet<(Collider, Collider)> touching = new();
        internal static double time;
        internal static int frame, scene = -1, load = -1;
        internal static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> cache = new();

        internal static void Log(string s) => Host.Print?.Invoke(s);
        static bool Live(Component c) => !c.Dead && c.go.activeInHierarchy;

        internal static void Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour mb)) return;
            var t = c.GetType();
            if (!cache.TryGetValue((t, name), out var m))
            {
                for (var b = t; m == null && b != typeof(MonoBehaviour); b = b.BaseType)
                    m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                cache[(t, name)] = m;
            }
            if (m == null) return;
            // DoNotWrapExceptions lets an exception from Awake, Start, Update or any sent message
            // escape Frame and stop the rest of that frame. Unity instead logs an exception thrown
            // from a script callback and goes on with the frame.
            var r = m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
            if (r is IEnumerator e) mb.StartCoroutine(e);
        }

        static Component New(GameObject g, Type t)
        {
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = g;
            c.born = frame;
            g.comps.Add(c);
            if (!g.prefab) comps.Add(c);
            return c;
        }

        internal static Component Add(GameObject g, Type t)
        {
            var c = New(g, t);
            if (!building && !g.prefab && g.activeInHierarchy) Awake(c);
            return c;
        }

        static void Awake(Component c)
        {
            if (c.awoken || c.Dead) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        internal static void Activate(GameObject g)
        {
            if (building || g.prefab || g.dead || !g.activeInHierarchy) return;
            foreach (var c in g.comps.ToArray()) Awake(c);
            foreach (var ch in g.transform.children.ToArray()) Activate(ch.gameObject);
        }

        // Instantiate: copies the tree, then the serialized fields with references into the tree remapped.
        internal static Object Clone(Object o, Vector3? pos, Quaternion rot)
        {
            var src = o as GameObject ?? ((Component)o).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = Copy(src, null, map, pairs);
            foreach (var (a, b) in pairs)
            {
                if (a is Behaviour x) ((Behaviour)b).enabled = x.enabled;
                for (var t = a.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly
                            && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                            f.SetValue(b, Map(f.GetValue(a), map));
            }
            root.name += "(Clone)";
            root.transform.localPosition = pos ?? src.transform.position;
            root.transform.rot = pos.HasValue ? rot : src.transform.rotation;
            Activate(root);
            return (Object)map[o];
        }

        static GameObject Copy(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(s.name) { tag = s.tag, active = s.active };
            Transform st = s.transform, t = g.transform;
            map[s] = g;
            map[st] = t;
            t.Attach(parent);
            t.localPosition = st.localPosition;
            t.rot = st.rot;
            t.localScale = st.localScale;
            foreach (var c in s.comps)
            {
                if (c is Transform) continue;
                var n = New(g, c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (var ch in st.children) Copy(ch.gameObject, t, map, pairs);
            return g;
        }

        static object Map(object v, Dictionary<object, object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            if (v is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(Map(a.GetValue(i), map), i);
                return b;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var n = (IList)Activator.CreateInstance(v.GetType());
                foreach (var x in l) n.Add(Map(x, map));
                return n;
            }
            // Any other value is shared by reference between original and copy. Unity instead
            // deep-copies instances of serializable plain classes held in serialized fields.
            return v;
        }

        static void Kill(GameObject g)
        {
            if (g.dead || g.prefab) return;
            g.transform.Attach(null);
            foreach (var x in g.transform.Tree()) x.dead = true;
        }

        static void Purge()
        {
            all.RemoveAll(g => g.dead);
            comps.RemoveAll(c => c.Dead);
        }

        internal static void Load(int index)
        {
            foreach (var g in all.ToArray()) if (g.transform.parent == null && !g.keep) Kill(g);
            Purge();
            scene = index;
            Log("scene: " + scenes[index].name);
            building = true;
            try { scenes[index].build(); } finally { building = false; }
            for (int i = 0; i < comps.Count; i++) if (Live(comps[i])) Awake(comps[i]);
        }

        internal static void Frame(float dt)
        {
            frame++;
            time += dt;
            Time.deltaTime = dt;
            Input.Apply();

            for (int i = 0; i < comps.Count; i++)
                if (comps[i] is MonoBehaviour m && !m.started && m.enabled && Live(m)) { m.started = true; Send(m, "Start"); }

            Physics.Step(dt);

            // Unity raycasts from the camera to find the collider under the pointer. This stub
            // sends OnMouseDown to every enabled collider whose axis-aligned 2D bounds rectangle
            // holds the pointer after ScreenToWorldPoint. It does so only on the frame the button
            // goes down or a touch begins, so overlapping colliders all receive it.
            if ((Input.down || Input.touch?.phase == TouchPhase.Began) && Camera.main is Camera cam)
            {
                Vector2 p = cam.ScreenToWorldPoint(Input.mousePosition);
                foreach (var c in comps.OfType<Collider>().ToArray())
                    if (c.enabled && Live(c) && new Rect(c.bounds.min.x, c.bounds.min.y, c.size.x, c.size.y).Contains(p))
                        c.go.SendMessage("OnMouseDown");
            }

            for (int i = 0, n = comps.Count; i < n; i++)
                if (comps[i] is MonoBehaviour m && m.started && m.enabled && m.born < frame && Live(m)) Send(m, "Update");

            for (int i = 0; i < routines.Count; i++)
            {
                var r = routines[i];
                if (r.done) continue;
                if (!Live(r.owner)) r.done = true;
                else if (r.ran != frame && r.Ready) r.Step();
            }
            routines.RemoveAll(r => r.done);
            var due = invokes.FindAll(v => time >= v.at - 1e-4);
            invokes.RemoveAll(v => time >= v.at - 1e-4);
            foreach (var v in due) if (!v.mb.Dead) Send(v.mb, v.name);

            var ds = destroys.ToArray();
            destroys.Clear();
            foreach (var o in ds)
            {
                if (o is GameObject g) Kill(g);
                else if (o is Component c && !(c is Transform)) { c.dead = true; c.go.comps.Remove(c); }
            }
            Purge();
            if (load >= 0) { int l = load; load = -1; Load(l); }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal bool done;
        internal int ran;
        internal Coroutine waiter;

        internal bool Ready => wait is Coroutine c ? c.done : Engine.time >= until - 1e-4;

        internal void Step()
        {
            ran = Engine.frame;
            if (!routine.MoveNext())
            {
                done = true;
                if (waiter != null && !waiter.done && ReferenceEquals(waiter.wait, this) && !waiter.owner.Dead && waiter.owner.gameObject.activeInHierarchy) waiter.Step();
                return;
            }
            wait = routine.Current;
            if (wait is IEnumerator e) wait = owner.StartCoroutine(e);
            if (wait is Coroutine c) c.waiter = this;
            until = wait is WaitForSeconds w ? Engine.time + w.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
