// Stand-in for the Unity engine (UnityEngine namespace): a plain object model, frame loop,
// coroutines and PlayerPrefs, with only what the game's scripts, its start and its tests call.
// It renders nothing; the start (host/) drives Engine.Step and reads the objects' texts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b)
        {
            bool an = !a, bn = !b;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        /// <summary>The first object of type T on an active object, in creation order.</summary>
        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in Engine.objects)
            {
                if (!go || !go.activeInHierarchy) continue;
                if (go is T g) return g;
                var c = go.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>
        /// Clones the object's tree with its components' serialized (public) fields; every reference
        /// into the cloned tree points at the clone.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var root = original is Component oc ? oc.gameObject : original as GameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = cloneTree(root, null, map);
            copy.transform.localPosition = root.transform.position;
            foreach (var pair in map)
                if (pair.Key is Component from && from is not Transform)
                    copyFields(from, (Component)pair.Value, map);
            if (copy.activeInHierarchy) Engine.activate(copy);
            return (T)map[original];
        }

        static GameObject cloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name) { active = src.activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) go.transform.attachTo(parent);
            foreach (var c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                var n = (Component)Activator.CreateInstance(c.GetType());
                go.attach(n, false);
                map[c] = n;
            }
            foreach (var child in src.transform.children.ToArray())
                cloneTree(child.gameObject, go.transform, map);
            return go;
        }

        static void copyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                // Public fields of any type are copied here, but private fields of game scripts
                // never are, whereas Unity's Instantiate also copies private fields marked
                // SerializeField.
                bool own = t.Assembly == typeof(Object).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.IsPublic || own) f.SetValue(to, cloneValue(f.GetValue(from), map));
            }
            if (from is Behaviour b) ((Behaviour)to).isEnabled = b.isEnabled;
        }

        static object cloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out var m)) return m;
            // Events come back empty here, persistent listeners included. Unity's Instantiate
            // copies an event's persistent listeners.
            if (v is UnityEventBase) return Activator.CreateInstance(v.GetType());
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(cloneValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) nl.Add(cloneValue(item, map));
                return nl;
            }
            // Any other object, such as a plain class instance or a dictionary, is shared with the
            // original here. Unity gives the clone its own copy of a serializable class and does
            // not copy fields it cannot serialize.
            return v;
        }

        /// <summary>Destroys an object (with its children) or a component at once.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Engine.deactivate(go);
                go.transform.parent?.children.Remove(go.transform);
                markDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (c.gameObject.activeInHierarchy && mb.isEnabled) Engine.call(mb, "OnDisable");
                    if (mb.awoken) Engine.call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                Engine.stopRoutines(r => r.owner == c);
            }
        }

        static void markDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                if (c is MonoBehaviour mb && mb.awoken) Engine.call(mb, "OnDestroy");
                c.destroyed = true;
            }
            Engine.stopRoutines(r => r.owner.gameObject == go);
            foreach (var child in go.transform.children) markDestroyed(child.gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true;
        public Transform transform { get; }

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            // Every object gets a RectTransform here, whereas a new GameObject in Unity gets a
            // plain Transform.
            transform = new RectTransform();
            attach(transform, false);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool before = activeInHierarchy;
            active = value;
            if (before == activeInHierarchy) return;
            if (value) Engine.activate(this); else Engine.deactivate(this);
        }

        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            attach(c, true);
            return c;
        }

        internal void attach(Component c, bool wake)
        {
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour mb)
            {
                serialize(mb);
                Engine.behaviours.Add(mb);
                if (wake && activeInHierarchy) Engine.wake(mb);
            }
        }

        /// <summary>Gives the null events, lists and strings of a script the empty values that Unity's serializer would.</summary>
        static void serialize(MonoBehaviour mb)
        {
            foreach (var f in mb.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.GetValue(mb) != null) continue;
                var t = f.FieldType;
                if (t == typeof(string)) f.SetValue(mb, "");
                else if (t.IsArray) f.SetValue(mb, Array.CreateInstance(t.GetElementType(), 0));
                else if (typeof(UnityEventBase).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                    f.SetValue(mb, Activator.CreateInstance(t));
            }
        }

        /// <summary>The first active object with that name.</summary>
        public static GameObject Find(string name)
        {
            // Only a plain name matches here, whereas Unity's GameObject.Find also accepts a path
            // such as "Canvas/battle".
            foreach (var go in Engine.objects)
                if (go && go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        /// <summary>The world position: the parent's position plus this one's offset.</summary>
        public Vector3 position
        {
            // Positions here only add up offsets, whereas Unity also applies each parent's
            // rotation and scale.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(Vector3 translation) => position = position + translation;

        /// <summary>Moves this object under another, keeping its world position.</summary>
        public void SetParent(Transform p)
        {
            var world = position;
            bool before = gameObject.activeInHierarchy;
            this.parent?.children.Remove(this);
            attachTo(p);
            position = world;
            if (before != gameObject.activeInHierarchy)
            {
                if (before) Engine.deactivate(gameObject); else Engine.activate(gameObject);
            }
        }

        internal void attachTo(Transform p)
        {
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform { }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy && mb.awoken)
                    Engine.call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal Action update;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                // Unity logs this as an error. Here it is a plain line and is not added to
                // Engine.errors.
                Debug.Log($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.routines.Add(c);
            c.run();
            return c;
        }

        /// <summary>Calls the named method of this component, public or not, after time seconds.</summary>
        public void Invoke(string methodName, float time) => StartCoroutine(invoke(methodName, time));

        IEnumerator invoke(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(this, null);
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Task task;
        public bool isDone => task == null || task.IsCompleted;
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waiting;
        double resumeAt;
        long frame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool ready()
        {
            if (Engine.frame <= frame) return false;
            switch (waiting)
            {
                case WaitForSeconds _: return Engine.time >= resumeAt;
                case AsyncOperation op:
                    // This blocks the frame for up to ten seconds until the request ends, whereas
                    // Unity keeps running frames and checks the request again on each one.
                    op.task?.Wait(TimeSpan.FromSeconds(10));
                    return op.isDone;
                default: return true;
            }
        }

        /// <summary>Runs the routine up to its next yield; nested routines run inside it.</summary>
        internal void run()
        {
            while (stack.Count > 0 && !done)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved) { stack.Pop(); continue; }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = top.Current;
                frame = Engine.frame;
                if (waiting is WaitForSeconds w) resumeAt = Engine.time + w.seconds;
                return;
            }
            done = true;
        }
    }

    /// <summary>The host's side of the engine: the object lists, the frame loop and a reset.</summary>
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static long frame;
        internal static double time;
        /// <summary>Every exception that the loop, a coroutine or an event logged.</summary>
        public static readonly List<string> errors = new List<string>();

        /// <summary>Forgets every object and routine, as when a new scene loads. PlayerPrefs stay.</summary>
        public static void Reset()
        {
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            errors.Clear();
            frame = 0;
            time = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            Wind.Advertisements.WindRewardVideoAdvertisement.instance = null;
        }

        /// <summary>One frame: Start for new components, Update for all, then the coroutines.</summary>
        public static void Step(float seconds)
        {
            frame++;
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            var list = behaviours.ToArray();
            foreach (var b in list)
            {
                if (b.destroyed || b.started || !b.isEnabled || !b.gameObject.activeInHierarchy) continue;
                b.started = true;
                call(b, "Start");
            }
            // Only Start and Update are called here, never FixedUpdate or LateUpdate, both of
            // which Unity calls each frame.
            foreach (var b in list)
            {
                if (b.destroyed || !b.started || !b.isEnabled || !b.gameObject.activeInHierarchy) continue;
                if (b.update == null)
                {
                    var m = find(b, "Update");
                    b.update = m == null ? () => { } : (Action)Delegate.CreateDelegate(typeof(Action), b, m);
                }
                try { b.update(); } catch (Exception e) { Debug.LogException(e); }
            }
            foreach (var r in routines.ToArray())
                if (!r.done && r.ready()) r.run();
            routines.RemoveAll(r => r.done);
            behaviours.RemoveAll(b => b.destroyed);
            objects.RemoveAll(o => o.destroyed);
        }

        static MethodInfo find(MonoBehaviour b, string method)
        {
            for (var t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static void call(MonoBehaviour b, string method)
        {
            try { find(b, method)?.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; call(b, "Awake"); }
            if (b.isEnabled) call(b, "OnEnable");
        }

        static void each(GameObject go, Action<MonoBehaviour> action)
        {
            if (!go.activeSelf) return;
            foreach (var c in go.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) action(mb);
            foreach (var child in go.transform.children.ToArray()) each(child.gameObject, action);
        }

        internal static void activate(GameObject go) => each(go, wake);

        internal static void deactivate(GameObject go)
        {
            var was = go.active;
            go.active = true;
            each(go, b =>
            {
                if (b.isEnabled && b.awoken) call(b, "OnDisable");
                stopRoutines(r => r.owner == b);
            });
            go.active = was;
        }

        internal static void stopRoutines(Predicate<Coroutine> which)
        {
            foreach (var r in routines) if (which(r)) r.done = true;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        /// <summary>
        /// A seed gives System.Random's sequence, not the numbers that Unity gives for the same
        /// seed.
        /// </summary>
        public static void InitState(int seed) => random = new System.Random(seed);
        /// <summary>min to max - 1; min when max is not above it.</summary>
        public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
        /// <summary>
        /// max is never returned here, because NextDouble stays below 1, whereas Unity's float
        /// Range includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int Min(int a, int b) => Math.Min(a, b);
        public static int Min(params int[] values)
        {
            // An empty list throws here, whereas Unity's Mathf.Min returns 0 for no values.
            int m = values[0];
            foreach (var v in values) m = Math.Min(m, v);
            return m;
        }
        public static int Clamp(int value, int min, int max) => Math.Min(Math.Max(value, min), max);
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1280 by 720 here, unlike Unity, which reports the real screen.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogException(Exception e)
        {
            Engine.errors.Add(e.ToString());
            Console.Error.WriteLine(e);
        }
    }

    /// <summary>Saved values: in memory, and in the file named by path once Save is called.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Ints and strings are kept apart here, so one key can hold both. In Unity, setting one
        /// type under a key replaces the other.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        static Dictionary<string, string> strings = new Dictionary<string, string>();
        static string path;

        /// <summary>Reads the values saved in file (none if it does not exist), and saves there later.</summary>
        public static void Load(string file)
        {
            path = file;
            ints = new Dictionary<string, int>();
            strings = new Dictionary<string, string>();
            if (file == null || !File.Exists(file)) return;
            var saved = JsonSerializer.Deserialize<Saved>(File.ReadAllText(file));
            ints = saved.ints;
            strings = saved.strings;
        }

        public static void Save()
        {
            // Values reach the file only through Save, whereas Unity also writes PlayerPrefs to
            // disk when the application quits.
            if (path != null) File.WriteAllText(path, JsonSerializer.Serialize(new Saved { ints = ints, strings = strings }));
        }

        public class Saved
        {
            public Dictionary<string, int> ints { get; set; }
            public Dictionary<string, string> strings { get; set; }
        }

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static string GetString(string key, string defaultValue = "") => strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) => strings[key] = value;
        public static void DeleteAll()
        {
            ints.Clear();
            strings.Clear();
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>Reads Resources/&lt;path&gt;.txt beside the program; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            // Only text assets from .txt files load here, whereas Unity's Resources.Load returns
            // any asset type in a Resources folder.
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file)) return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }

    /// <summary>Art is blank: a sprite carries only its name.</summary>
    public class Sprite : Object { }

    public class Canvas : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// Play only sets the flag, which then stays true. In Unity, a clip actually plays, and
        /// isPlaying turns false when it ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// This holds nothing here, whereas Unity's SceneManager loads and switches scenes.
    /// </summary>
    public static class SceneManager { }
}
