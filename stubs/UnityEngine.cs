// Plain stand-in for the Unity engine, which can't be had here: only the members that src/ calls and
// the few the example needs, written from those callers. It renders nothing and plays no sound; the
// host program (example/) drives it through Engine, one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    public class Object
    {
        internal bool destroyed;
        public string name { get; set; } = "";

        // A destroyed object counts as false, as in Unity.
        public static implicit operator bool(Object exists) => exists is not null && !exists.destroyed;
        /// <summary>
        /// Destruction here happens at once, running OnDisable and OnDestroy inside the call. Unity
        /// defers Destroy until after the current frame's updates.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        public static void DontDestroyOnLoad(Object target) => Engine.Root(target).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform))) AddComponent(type);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent required in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
            var component = (Component)Activator.CreateInstance(componentType);
            Engine.FillSerializedFields(component);
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour) Engine.Added(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Finds an active object by name, as Unity does.
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            var behaviours = Engine.Subtree(this).SelectMany(o => o.components.OfType<Behaviour>()).ToList();
            var wasActive = behaviours.Select(b => b.gameObject.activeInHierarchy).ToList();
            activeSelf = value;
            for (int i = 0; i < behaviours.Count; i++)
                if (behaviours[i].gameObject.activeInHierarchy != wasActive[i]) Engine.SetLive(behaviours[i], !wasActive[i]);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }

        /// <summary>
        /// Reparenting makes no OnEnable or OnDisable calls in this stub even when it changes
        /// activeInHierarchy. Unity runs them when an object moves under a parent of different
        /// active state.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy) Engine.Call(this, value ? "OnEnable" : "OnDisable");
            }
        }

        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var instance = (T)Activator.CreateInstance(typeof(T));
            Engine.FillSerializedFields(instance);
            Engine.Call(instance, "Awake");
            Engine.Call(instance, "OnEnable");
            return instance;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal float resumeAt;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeSinceLevelLoad => time - Engine.levelLoadTime;
    }

    public enum KeyCode
    {
        Escape = 27,
        JoystickButton1 = 331
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Random
    {
        [Serializable]
        public struct State
        {
            internal ulong bits;
        }

        public static State state { get; set; } = Seeded((ulong)DateTime.Now.Ticks);

        public static void InitState(int seed) => state = Seeded((ulong)seed);

        // An integer range excludes max; a float range includes it.
        public static int Range(int minInclusive, int maxExclusive) =>
            maxExclusive <= minInclusive ? minInclusive : minInclusive + (int)(Next() % (ulong)(maxExclusive - minInclusive));

        public static float Range(float minInclusive, float maxInclusive) =>
            minInclusive + (maxInclusive - minInclusive) * (float)((Next() >> 40) / (double)((1UL << 24) - 1));

        private static State Seeded(ulong seed) => new State { bits = seed * 0x9E3779B97F4A7C15UL | 1 };

        // xorshift64*: a small generator whose whole state fits in State.
        private static ulong Next()
        {
            ulong x = state.bits;
            x ^= x >> 12;
            x ^= x << 25;
            x ^= x >> 27;
            state = new State { bits = x };
            return x * 0x2545F4914F6CDD1DUL;
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    // Debug output goes to standard error, the player's log.
    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }

    // A blank placeholder: a name and a length, no samples.
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        private float startedAt = float.NegativeInfinity;

        public AudioClip clip;
        public bool playOnAwake = true;
        public float volume = 1;

        /// <summary>
        /// Playback here is only a clock: a clip counts as playing for its length after Play, and
        /// volume changes nothing heard. In Unity, isPlaying follows the actual audio.
        /// </summary>
        public bool isPlaying => clip && Time.time - startedAt < clip.length;

        public void Play() => startedAt = Time.time;

        private void OnEnable()
        {
            if (playOnAwake) Play();
        }

        // Standard output stands for the speakers.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine($"sound: {clip.name} at {position}");
    }

    /// <summary>
    /// An empty behaviour: enabling it plays nothing, unlike Unity's Animator, so only its enabled
    /// flag can be observed.
    /// </summary>
    public class Animator : Behaviour { }

    /// <summary>
    /// The host's side of the stand-in: the scenes registered by name, the frame loop, key presses,
    /// and the lifecycle calls that Unity makes by name.
    /// </summary>
    public static class Engine
    {
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static IReadOnlyList<GameObject> Objects => objects;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static string activeScene = "", pendingScene;
        internal static float levelLoadTime;
        private static int frameCount;
        private static bool loading;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            keysDown.Clear();
            Scenes.Clear();
            activeScene = "";
            pendingScene = null;
            Time.time = levelLoadTime = 0;
            EventSystem.current = null;
        }

        /// <summary>The key counts as pressed during the next frame only.</summary>
        public static void Press(KeyCode key) => keysDown.Add(key);

        /// <summary>
        /// Runs one frame: a scene load asked for since the last frame, Start, Update, coroutines
        /// and invokes that are due, LateUpdate.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            if (pendingScene != null) LoadPendingScene();
            foreach (var b in behaviours.ToList().Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.ToList().Where(b => b.started && b.isActiveAndEnabled)) Call(b, "Update");
            foreach (var c in coroutines.ToList().Where(c => c.frame < frameCount && Time.time >= c.resumeAt))
                if (coroutines.Contains(c)) Step(c);
            foreach (var due in invokes.Where(i => Time.time >= i.at).ToList())
            {
                invokes.Remove(due);
                if (due.target) Call(due.target, due.method);
            }
            foreach (var b in behaviours.ToList().Where(b => b.started && b.isActiveAndEnabled)) Call(b, "LateUpdate");
            keysDown.Clear();
        }

        // Every object not kept by DontDestroyOnLoad goes, then the scene's objects are built and
        // woken together, as Unity does once a scene file is read.
        private static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            if (!Scenes.TryGetValue(name, out var build))
            {
                Debug.LogError($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var root in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Destroy(root);
            int first = behaviours.Count;
            loading = true;
            try { build(); }
            finally { loading = false; }
            activeScene = name;
            levelLoadTime = Time.time - Time.deltaTime;
            foreach (var b in behaviours.Skip(first).ToList())
                if (!b.awoken && !b.destroyed && b.gameObject.activeInHierarchy) SetLive(b, true);
        }

        internal static void Added(Behaviour behaviour)
        {
            behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy) SetLive(behaviour, true);
        }

        // Called when a behaviour's object becomes active or inactive in the hierarchy.
        internal static void SetLive(Behaviour b, bool live)
        {
            if (loading) return;
            if (live)
            {
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (b.enabled) Call(b, "OnEnable");
                return;
            }
            if (b.awoken && b.enabled) Call(b, "OnDisable");
            coroutines.RemoveAll(c => c.owner == b);
        }

        internal static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject gameObject)
            {
                foreach (var o in Subtree(gameObject).ToList())
                {
                    foreach (var c in o.components.ToList()) Destroy(c);
                    o.destroyed = true;
                    objects.Remove(o);
                }
                return;
            }
            if (obj is Behaviour b)
            {
                if (b.awoken && b.isActiveAndEnabled) Call(b, "OnDisable");
                if (b.awoken) Call(b, "OnDestroy");
                behaviours.Remove(b);
                coroutines.RemoveAll(c => c.owner == b);
            }
            obj.destroyed = true;
            if (obj is Component component) component.gameObject.components.Remove(component);
        }

        internal static GameObject Root(Object obj)
        {
            var transform = obj is GameObject g ? g.transform : ((Component)obj).transform;
            while (transform.parent != null) transform = transform.parent;
            return transform.gameObject;
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root) =>
            new[] { root }.Concat(root.transform.children.SelectMany(child => Subtree(child.gameObject)));

        // The coroutine runs at once up to its first yield.
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        private static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frameCount;
            c.resumeAt = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        // Unity calls these by name, private or not; an exception is logged and the frame goes on.
        internal static void Call(object target, string method)
        {
            var key = (target.GetType(), method);
            if (!methods.TryGetValue(key, out var info))
            {
                for (var type = key.Item1; info == null && type != null; type = type.BaseType)
                    info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[key] = info;
            }
            // The returned value is dropped, so a Start written as an IEnumerator never runs its
            // body here. Unity starts such a Start as a coroutine.
            try { info?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // What Unity's serializer gives a new component or asset: strings empty, arrays empty,
        // events created.
        internal static void FillSerializedFields(object target)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || (!field.IsPublic && field.GetCustomAttribute<SerializeField>() == null) || field.GetValue(target) != null) continue;
                    if (field.FieldType == typeof(string)) field.SetValue(target, "");
                    else if (field.FieldType.IsArray) field.SetValue(target, Array.CreateInstance(field.FieldType.GetElementType(), 0));
                    else if (field.FieldType.Name.StartsWith("UnityEvent")) field.SetValue(target, Activator.CreateInstance(field.FieldType));
                }
            }
        }
    }
}
