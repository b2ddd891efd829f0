// Stand-in for the Unity engine (host program, not rebuilt): log, application, gizmos, player prefs,
// scenes, sound, textures, renderers, particles, attributes and the recorded Android activity.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed false here; Unity gives true in the editor and in development builds.
        /// </summary>
        public static bool isDebugBuild => false;
        public static void Log(object message) => Engine.Log("log: " + message);
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isPlaying => true;
        public static NetworkReachability internetReachability { get; internal set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static void Quit() { Host.quit = true; Engine.Log("quit"); }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Draws nothing here; Unity draws in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class PlayerPrefs
    {
        public static int GetInt(string key, int defaultValue = 0) => Host.Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => Host.Prefs[key] = value;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float pitch = 1;
        public bool isPlaying { get; private set; }

        void Sound(AudioClip c) { if (!mute && c != null) Engine.Log("sound: " + c.name); }
        public void Play() { isPlaying = true; Sound(clip); }
        public void Pause() => isPlaying = false;
        public void UnPause() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => Sound(clip);
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Material : Object { public Texture mainTexture; }
    public class Renderer : Component { public Material material = new Material(); }
    public class ParticleEmitter : Component { public bool emit; }

    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>The ad and analytics activity: each call is only recorded and printed.</summary>
    public class AndroidJavaObject
    {
        internal AndroidJavaObject() { }
        public void Call(string methodName, params object[] args)
        {
            var s = string.Join(" ", new[] { methodName }.Concat(args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))));
            Host.AndroidCalls.Add(s);
            Engine.Log("android: " + s);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
        /// <summary>
        /// Both names are ignored here and a new recording object comes back, where Unity reads the
        /// Java field.
        /// </summary>
        public T GetStatic<T>(string fieldName) => new AndroidJavaObject() is T t ? t : default;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() =>
            new Scene { name = Engine.scene < 0 ? "" : Engine.scenes[Engine.scene].name, buildIndex = Engine.scene };
        /// <summary>
        /// An unknown name is dropped silently here, where Unity logs an error.
        /// </summary>
        public static void LoadScene(string sceneName) { int i = Engine.scenes.FindIndex(s => s.name == sceneName); if (i >= 0) Engine.load = i; }
        public static void LoadScene(int sceneBuildIndex) { if (sceneBuildIndex >= 0 && sceneBuildIndex < Engine.scenes.Count) Engine.load = sceneBuildIndex; }
    }
}

namespace UnityEngine.UI
{
    internal class Placeholder { }
}
