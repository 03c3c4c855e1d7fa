// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't run here: not the engine, only the
// members these scripts call, and a plain frame loop (Engine) that plays the host's part: Awake, Start, Update,
// coroutines and Invokes, LateUpdate, then due destroys, at a fixed 1/60 s a frame with no real waiting.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
    /// <summary>The host: loads one scene, steps frames for a span of game time, and empties it again.</summary>
    public static class Engine
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> all = new List<GameObject>();
        static readonly List<Action> later = new List<Action>();
        static bool loading;
        static int frame;

        /// <summary>Builds a scene as Unity loads one: every object and field is set before the first Awake.</summary>
        public static void Load(Action build)
        {
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (var g in all.ToArray()) Wake(g);
        }

        /// <summary>Empties the scene and PlayerPrefs, as a new start of the app does; the ad services start anew.</summary>
        public static void Reset()
        {
            foreach (var g in all.ToArray()) Kill(g);
            later.Clear();
            PlayerPrefs.DeleteAll();
            Time.time = frame = 0;
            Advertisements.Advertisement.Reset();
            Heyzap.HeyzapAds.Reset();
        }

        /// <summary>Runs the frames of this many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
            {
                Time.time = ++frame * Time.deltaTime;
                var due = later.ToArray();
                later.Clear();
                foreach (var a in due) a();
                var bs = all.Where(g => g.Live).SelectMany(g => g.comps.OfType<MonoBehaviour>()).ToList();
                foreach (var b in bs) if (Ready(b) && !b.started) { b.started = true; Call(b, "Start"); }
                foreach (var b in bs) if (Ready(b)) Call(b, "Update");
                // Coroutines and Invokes run only while the script is enabled and its object
                // active, and they resume when both hold again; in Unity, disabling a script
                // leaves its coroutines running, and deactivating the object ends them instead of
                // pausing them.
                foreach (var b in bs) if (Ready(b)) b.Tick();
                foreach (var b in bs) if (Ready(b)) Call(b, "LateUpdate");
                foreach (var g in all.ToArray()) if (g.destroyAt <= Time.time) Kill(g);
            }
        }

        /// <summary>Runs an outside service's callback at the start of the next frame.</summary>
        internal static void Later(Action action) => later.Add(action);

        internal static void Wake(GameObject g)
        {
            if (loading || !g.Live) return;
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
            foreach (var c in g.transform.children.ToArray()) Wake(c.gameObject);
        }

        internal static object Call(MonoBehaviour b, MethodInfo m, object[] args) =>
            m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);

        internal static void Call(MonoBehaviour b, string method)
        {
            var m = b.GetType().GetMethod(method, Any, null, Type.EmptyTypes, null);
            if (m != null) Call(b, m, null);
        }

        static bool Ready(MonoBehaviour b) => b.enabled && b.gameObject.Live;

        static void Kill(GameObject g)
        {
            g.transform.SetParent(null);
            foreach (var c in g.transform.children.ToArray()) Kill(c.gameObject);
            foreach (var c in g.comps) c.destroyed = true;
            g.destroyed = true;
            all.Remove(g);
        }
    }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // Like Unity's, a destroyed object equals null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Clones a GameObject with its children and components; references inside the copy point at the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            // Only a GameObject can be copied here, and the cast throws for a component, which
            // Unity's Instantiate would clone together with its object.
            var copy = Copy((GameObject)(Object)original, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(Engine.Any | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
            Engine.Wake(copy);
            return (T)(Object)copy;
        }

        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name) { tag = source.tag, self = source.self };
            map[source] = g;
            map[source.transform] = g.transform;
            g.transform.position = source.transform.position;
            g.transform.rot = source.transform.rot;
            foreach (var c in source.comps.Skip(1))
            {
                // MemberwiseClone copies every field, private and unserialized ones too, whereas
                // Unity carries over only serialized fields.
                var k = c.Clone();
                g.comps.Add(k);
                map[c] = k;
            }
            foreach (var t in source.transform.children) Copy(t.gameObject, map).transform.SetParent(g.transform);
            return g;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            // Only a GameObject is accepted here, and the cast throws for a component, which
            // Unity's Destroy would remove on its own.
            var g = (GameObject)obj;
            g.destroyAt = Math.Min(g.destroyAt, Time.time + t);
        }

        // One scene is ever loaded here, so nothing is unloaded.
        public static void DontDestroyOnLoad(Object target) { }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.all.Where(g => g.Live).SelectMany(g => g.comps).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool self = true;
        internal float destroyAt = float.MaxValue;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            comps.Add(new Transform { gameObject = this });
            Engine.all.Add(this);
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => self;

        // Active in the hierarchy and not due to be destroyed: only such objects get messages or are found.
        internal bool Live => !destroyed && self && destroyAt > Time.time &&
            (transform.parent is null || transform.parent.gameObject.Live);

        public void SetActive(bool value)
        {
            self = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            comps.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => comps.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.all.FirstOrDefault(g => g.Live && g.name == name);

        /// <summary>
        /// Any tag string is accepted and simply finds no object, unlike Unity, which throws for a
        /// tag that is not defined.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.all.FirstOrDefault(g => g.Live && g.tag == tag);

        /// <summary>Calls the method on every script of this active object; a coroutine is started.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!Live) return;
            bool received = false;
            foreach (var b in comps.OfType<MonoBehaviour>().ToArray())
            {
                var m = b.GetType().GetMethod(methodName, Engine.Any);
                if (m == null) continue;
                received = true;
                var p = m.GetParameters();
                var r = Engine.Call(b, m, p.Length == 0 ? null
                    : new[] { Convert.ChangeType(value, p[0].ParameterType, CultureInfo.InvariantCulture) });
                if (r is IEnumerator e) b.StartCoroutine(e);
            }
            // Unity reports a missing receiver as an error by default; here it is only logged to
            // standard error.
            if (!received) Debug.Log("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        class Routine { public IEnumerator e; public float wake; }

        internal bool awoken, started;
        List<Routine> routines = new List<Routine>();
        List<(string name, float at)> invokes = new List<(string, float)>();

        internal override Component Clone()
        {
            var m = (MonoBehaviour)base.Clone();
            m.awoken = m.started = false;
            m.routines = new List<Routine>();
            m.invokes = new List<(string, float)>();
            return m;
        }

        /// <summary>Runs the coroutine up to its first yield; the frame loop resumes it when it is due.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { e = routine };
            routines.Add(r);
            Resume(r);
        }

        // Only the very enumerator that was started stops: a new call of the method matches none.
        public void StopCoroutine(IEnumerator routine) => routines.RemoveAll(r => r.e == routine);
        public void StopAllCoroutines() => routines.Clear();
        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.name == methodName);
        public static void print(object message) => Debug.Log(message);

        internal void Tick()
        {
            const float early = 1e-4f;
            foreach (var r in routines.ToArray())
                if (routines.Contains(r) && r.wake <= Time.time + early) Resume(r);
            foreach (var i in invokes.ToArray())
                if (i.at <= Time.time + early && invokes.Remove(i)) Engine.Call(this, i.name);
        }

        void Resume(Routine r)
        {
            if (!r.e.MoveNext()) { routines.Remove(r); return; }
            r.wake = Time.time + (r.e.Current is WaitForSeconds w ? w.seconds : Time.deltaTime / 2);
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        internal N.Quaternion rot = N.Quaternion.Identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform holder;

        public Quaternion rotation => new Quaternion { q = rot };
        public Transform parent { get => holder; set => SetParent(value); }

        /// <summary>
        /// worldPositionStays is ignored because each object keeps its own world position, so a new
        /// parent never moves the child and moving a parent never moves its children, as both would
        /// in Unity.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            holder?.children.Remove(this);
            holder = parent;
            parent?.children.Add(this);
        }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) => position += rotation * translation;

        public void LookAt(Vector3 worldPosition)
        {
            var d = worldPosition - position;
            if (d.magnitude > 0)
                rot = N.Quaternion.CreateFromYawPitchRoll((float)Math.Atan2(d.x, d.z), -(float)Math.Asin(d.y / d.magnitude), 0);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = new Quaternion { q = N.Quaternion.CreateFromAxisAngle(new N.Vector3(axis.x, axis.y, axis.z), angle * (float)Math.PI / 180) };
            position = point + q * (position - point);
            rot = q.q * rot;
        }

        public Transform FindChild(string name) => children.Find(c => c.gameObject.name == name);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            return d.magnitude <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / d.magnitude);
        }
    }

    public struct Quaternion
    {
        internal N.Quaternion q;

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var v = N.Vector3.Transform(new N.Vector3(point.x, point.y, point.z), rotation.q);
            return new Vector3(v.X, v.Y, v.Z);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) => rng.Next(min, max);
        /// <summary>The maximum is included.</summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Each frame is a fixed 1/60 s with no real waiting, where Unity measures every frame;
        /// Time.time is therefore the frame count times 1/60, for example 1.5 s after 90 frames.
        /// </summary>
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Kept in memory only.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void DeleteAll() => prefs.Clear();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    /// <summary>The player settings; a host that has them sets them.</summary>
    public static class Application
    {
        public static string productName, version, bundleIdentifier;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum TextAnchor { LowerCenter }

    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HideInInspector : Attribute { }

    /// <summary>Keeps the parameters that scripts set; no animation plays.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;
    }

    /// <summary>Records the clips played; no sound is made.</summary>
    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public readonly List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
    }

    public class BoxCollider : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1f;
        public float alpha = 1f;

        /// <summary>Sets the alpha shown; nothing is drawn here to fade.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => this.alpha = alpha;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
