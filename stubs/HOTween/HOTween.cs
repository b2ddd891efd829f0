// Small working replacement of the HOTween tween library: HOTween.To/Kill, TweenParms, Tweener, eases and
// loops, advanced by Time.deltaTime through one driver MonoBehaviour that HOTween makes for itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;

namespace Holoville.HOTween.Core
{
    public static class TweenDelegate { public delegate void TweenCallback(); }

    // The object HOTween makes on first use: runs every tween once a frame.
    public class TweenDriver : MonoBehaviour { void Update() { HOTween.Step(Time.deltaTime); } }
}

namespace Holoville.HOTween
{
    /// <summary>
    /// Only seven eases exist in this stub, while HOTween also has cubic, quartic, quintic,
    /// exponential, circular, elastic, back and bounce eases, among others.
    /// </summary>
    public enum EaseType { Linear, EaseInSine, EaseOutSine, EaseInOutSine, EaseInQuad, EaseOutQuad, EaseInOutQuad }
    /// <summary>
    /// HOTween also offers Yoyo and Incremental loops. Here a loop either restarts or plays a
    /// backward leg that mirrors the eased value (1 - e).
    /// </summary>
    public enum LoopType { Restart, YoyoInverse }

    public class TweenParms
    {
        internal List<(string name, object end, bool rel)> props = new();
        /// <summary>
        /// Left unset, the ease in this stub is Linear, the enum's first value, whereas HOTween
        /// falls back to its default ease type, EaseOutQuad.
        /// </summary>
        internal EaseType ease;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool speed, autoKill = true;
        internal TweenDelegate.TweenCallback onComplete;

        public TweenParms Prop(string name, object end, bool relative = false) { props.Add((name, end, relative)); return this; }
        public TweenParms Ease(EaseType e) { ease = e; return this; }
        public TweenParms Loops(int count, LoopType type) { loops = count; loopType = type; return this; }
        public TweenParms SpeedBased(bool on) { speed = on; return this; }
        public TweenParms OnComplete(TweenDelegate.TweenCallback f) { onComplete = f; return this; }
        public TweenParms AutoKill(bool on) { autoKill = on; return this; }
    }

    public class Tweener
    {
        internal object target;
        internal bool done, dead;
        readonly TweenParms p;
        readonly float given;
        float duration, time;
        int leg;
        bool started, paused;
        MemberInfo[] members;
        float[][] from, change;

        internal Tweener(object target, float duration, TweenParms p) { this.target = target; given = duration; this.p = p; }

        public void Pause() { paused = true; }
        public void Play() { paused = false; }
        // Back to the start values; they are read again on the next update.
        public void Restart() { if (started) Apply(0); started = done = paused = false; time = leg = 0; }
        public IEnumerator WaitForCompletion() { while (!done && !dead) yield return null; }

        internal void Step(float dt)
        {
            if (paused || done) return;
            if (!started) Read();
            time += dt;
            while (time >= duration && !done)
            {
                time -= duration;
                leg++;
                done = p.loops >= 0 && leg >= p.loops || duration <= 0;
            }
            int l = done ? leg - 1 : leg;
            float e = Ease(p.ease, done ? 1 : time / duration);
            Apply(p.loopType == LoopType.YoyoInverse && l % 2 == 1 ? 1 - e : e);
            if (!done) return;
            if (p.autoKill) HOTween.Remove(this);
            p.onComplete?.Invoke();
        }

        void Read()
        {
            started = true;
            int n = p.props.Count;
            members = new MemberInfo[n]; from = new float[n][]; change = new float[n][];
            float d = 0;
            for (int i = 0; i < n; i++)
            {
                var (name, end, rel) = p.props[i];
                for (var t = target.GetType(); members[i] == null && t != null; t = t.BaseType)
                {
                    const BindingFlags f = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
                    members[i] = (MemberInfo)t.GetProperty(name, f) ?? t.GetField(name, f);
                }
                float[] a = F(members[i] is PropertyInfo pi ? pi.GetValue(target) : ((FieldInfo)members[i]).GetValue(target)), b = F(end);
                from[i] = a; change[i] = new float[a.Length];
                for (int k = 0; k < a.Length; k++) { float c = rel ? b[k] : b[k] - a[k]; change[i][k] = c; d += c * c; }
            }
            duration = p.speed ? (float)Math.Sqrt(d) / given : given;
        }

        void Apply(float e)
        {
            for (int i = 0; i < members.Length; i++)
            {
                float[] v = new float[from[i].Length];
                for (int k = 0; k < v.Length; k++) v[k] = from[i][k] + change[i][k] * e;
                if (members[i] is PropertyInfo pi) pi.SetValue(target, O(pi.PropertyType, v));
                else { var fi = (FieldInfo)members[i]; fi.SetValue(target, O(fi.FieldType, v)); }
            }
        }

        // Values as numbers: Vector3/Vector2 xyz, Color rgba, Quaternion its Euler angles, float.
        static float[] F(object v) => v switch
        {
            Vector3 a => new[] { a.x, a.y, a.z },
            Vector2 a => new[] { a.x, a.y },
            Color c => new[] { c.r, c.g, c.b, c.a },
            Quaternion q => F(q.eulerAngles),
            _ => new[] { Convert.ToSingle(v) }
        };

        /// <summary>
        /// Only float, Vector2, Vector3, Color and Quaternion values can be tweened here; any other
        /// member type is given a float. HOTween's plugins also cover types such as int, string and
        /// Rect.
        /// </summary>
        static object O(Type t, float[] a) =>
            t == typeof(Vector3) ? new Vector3(a[0], a[1], a[2]) :
            t == typeof(Vector2) ? new Vector2(a[0], a[1]) :
            t == typeof(Color) ? new Color(a[0], a[1], a[2], a[3]) :
            t == typeof(Quaternion) ? Quaternion.Euler(a[0], a[1], a[2]) : a[0];

        static float Ease(EaseType e, float t) => e switch
        {
            EaseType.EaseInSine => 1 - (float)Math.Cos(t * Math.PI / 2),
            EaseType.EaseOutSine => (float)Math.Sin(t * Math.PI / 2),
            EaseType.EaseInOutSine => (1 - (float)Math.Cos(t * Math.PI)) / 2,
            EaseType.EaseInQuad => t * t,
            EaseType.EaseOutQuad => t * (2 - t),
            EaseType.EaseInOutQuad => t < .5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t),
            _ => t
        };
    }

    public static class HOTween
    {
        static readonly List<Tweener> tweens = new();
        static TweenDriver driver;

        public static Tweener To(object target, float duration, TweenParms p)
        {
            if (driver == null)
            {
                foreach (var t in tweens.ToArray()) Remove(t);
                var go = new GameObject("HOTween");
                driver = go.AddComponent<TweenDriver>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            var tw = new Tweener(target, duration, p);
            tweens.Add(tw);
            return tw;
        }

        public static int Kill(object target)
        {
            int n = 0;
            foreach (var t in tweens.ToArray()) if (t.target == target) { Remove(t); n++; }
            return n;
        }

        internal static void Remove(Tweener t) { t.dead = true; tweens.Remove(t); }

        internal static void Step(float dt)
        {
            foreach (var t in tweens.ToArray())
                if (t.target is UnityEngine.Object o && o == null) Remove(t);
                else if (!t.dead) t.Step(dt);
        }
    }
}
