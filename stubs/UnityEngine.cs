// A plain stand-in for the Unity engine (namespace UnityEngine), which is not on these machines: only
// the members that the game scene's scripts, the example and the tests call, written from those
// callers. Frames is the stand-in's own frame driver, doing the part of Unity's player loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

        public override string ToString() { return name; }

        public static GameObject Instantiate(GameObject original) { return Instantiate(original, null); }

        /// <summary>
        /// A new object in the scene with the original's name and active state and a field-by-field
        /// copy of each of its components; the scene's prefabs have no children.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name);
            copy.transform.SetParent(null, false);
            copy.components.Clear();
            foreach (Component c in original.components)
            {
                Component clone = (Component)c.MemberwiseClone();
                if (clone is Transform t)
                {
                    t.parentTransform = null;
                    t.children = new List<Transform>();
                    copy.transform = t;
                }
                if (clone is MonoBehaviour b) b.started = false;
                copy.Attach(clone);
            }
            copy.transform.SetParent(parent, true);
            copy.activeSelf = original.activeSelf;
            return copy;
        }

        /// <summary>An object leaves the scene, a component its object, at the end of the frame.</summary>
        public static void Destroy(Object obj) { Frames.toDestroy.Add(obj); }

        /// <summary>The same, once t seconds of game time have passed.</summary>
        public static void Destroy(Object obj, float t) { Frames.delayed.Add((obj, t)); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;

        public bool activeSelf { get; internal set; } = true;
        public bool active { get { return activeSelf; } }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
        public Transform transform { get; internal set; }

        /// <summary>A new object at the scene's root; RectTransform among the types makes it a UI object.</summary>
        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = Array.IndexOf(types, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            transform.SetParent(null, true);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b) Frames.behaviours.Add(b);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t) return t;
            return default(T);
        }

        public void SetActive(bool value) { activeSelf = value; }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>This component's part of the frame's layout pass.</summary>
        internal virtual void Layout() { }
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        Vector3 worldPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        List<Transform> Siblings() { return parentTransform != null ? parentTransform.children : Frames.roots; }

        internal void SetParent(Transform p, bool inScene)
        {
            Siblings().Remove(this);
            parentTransform = p;
            gameObject.inScene = inScene;
            if (inScene) Siblings().Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            Siblings().Remove(this);
            Siblings().Insert(index, this);
        }

        public virtual Vector3 position { get { return worldPosition; } set { worldPosition = value; } }

        public void Translate(Vector3 translation) { position = position + translation; }
    }

    /// <summary>
    /// anchorMin and anchorMax are one point: the pivot stands at that point of the parent's rect plus
    /// anchoredPosition; the rect is sizeDelta around the pivot.
    /// </summary>
    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        Vector2 anchor = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get { return anchor; } set { anchor = value; } }
        public Vector2 anchorMax { get { return anchor; } set { anchor = value; } }

        Vector2 AnchorPoint()
        {
            RectTransform p = parent as RectTransform;
            if (p == null) return new Vector2(0, 0);
            Vector2 corner = p.Corner();
            return new Vector2(corner.x + anchor.x * p.sizeDelta.x, corner.y + anchor.y * p.sizeDelta.y);
        }

        /// <summary>The lower-left corner of the rect in the world.</summary>
        internal Vector2 Corner()
        {
            Vector2 p = position;
            return new Vector2(p.x - pivot.x * sizeDelta.x, p.y - pivot.y * sizeDelta.y);
        }

        internal bool Contains(Vector2 point)
        {
            Vector2 c = Corner();
            return point.x >= c.x && point.y >= c.y && point.x <= c.x + sizeDelta.x && point.y <= c.y + sizeDelta.y;
        }

        public override Vector3 position
        {
            get { return AnchorPoint() + anchoredPosition; }
            set { anchoredPosition = (Vector2)value - AnchorPoint(); }
        }
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public static float Distance(Vector2 a, Vector2 b) { return (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y)); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x, y); }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
    }

    /// <summary>An asset with a name; the art is blank placeholders.</summary>
    public class Sprite : Object { }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip) { Debug.Log("sound: " + clip.name); }
    }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float timeScale = 1;
        internal static float step;
        public static float deltaTime { get { return step * timeScale; } }
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
    }

    /// <summary>Writes to standard error, the player's log.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public enum SystemLanguage { English, Russian, Unknown }

    public static class Application
    {
        /// <summary>Set by whoever plays the scene.</summary>
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = FromCulture(CultureInfo.CurrentUICulture);
        /// <summary>The level that LoadLevel asked for, for whoever plays the scene to load.</summary>
        public static int? levelToLoad;

        static SystemLanguage FromCulture(CultureInfo culture)
        {
            switch (culture.TwoLetterISOLanguageName)
            {
                case "en": return SystemLanguage.English;
                case "ru": return SystemLanguage.Russian;
                default: return SystemLanguage.Unknown;
            }
        }

        /// <summary>No browser here: the address goes to the log.</summary>
        public static void OpenURL(string url) { Debug.Log("open " + url); }

        public static void LoadLevel(int index) { levelToLoad = index; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>The key is down in the next frame only.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public class Camera : Behaviour
    {
        public static Camera main;

        public Camera() { main = this; }

        /// <summary>The screen's centre is the world origin, one unit a pixel.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position - new Vector3(Screen.width / 2f, Screen.height / 2f, 0); }
    }

    /// <summary>In memory, for one run.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) { return ints.TryGetValue(key, out int value) ? value : 0; }
        public static void SetInt(string key, int value) { ints[key] = value; }
        public static void DeleteAll() { ints.Clear(); }
    }

    /// <summary>
    /// The stand-in's own frame driver. A frame: Start of every enabled component of an active object
    /// that has not started, in the order added; Update of every started one; the end-of-frame
    /// destroys; the layout pass.
    /// </summary>
    public static class Frames
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<(Object obj, float time)> delayed = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        static bool Live(MonoBehaviour b)
        {
            return b.enabled && !b.destroyed && b.gameObject.inScene && b.gameObject.activeInHierarchy;
        }

        public static void Step(float seconds)
        {
            Time.step = seconds;
            Time.realtimeSinceStartup += seconds;
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && Live(b))
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && Live(b)) Call(b, "Update");

            for (int i = delayed.Count - 1; i >= 0; i--)
            {
                delayed[i] = (delayed[i].obj, delayed[i].time - Time.deltaTime);
                if (delayed[i].time <= 0)
                {
                    toDestroy.Add(delayed[i].obj);
                    delayed.RemoveAt(i);
                }
            }
            foreach (Object o in toDestroy.ToArray()) DestroyNow(o);
            toDestroy.Clear();
            behaviours.RemoveAll(b => b.destroyed);

            foreach (MonoBehaviour b in behaviours)
                if (Live(b)) b.Layout();
            Input.keysDown.Clear();
        }

        /// <summary>Clears the scene for a level load.</summary>
        public static void Clear()
        {
            roots.Clear();
            behaviours.Clear();
            toDestroy.Clear();
            delayed.Clear();
        }

        /// <summary>A new run of the game: an empty scene, no saved values, time running, nobody signed in.</summary>
        public static void NewRun()
        {
            Clear();
            PlayerPrefs.DeleteAll();
            Time.timeScale = 1;
            Application.levelToLoad = null;
            Input.keysDown.Clear();
            Social.SignOut();
            Advertisements.Advertisement.ready = false;
            Advertisements.Advertisement.result = Advertisements.ShowResult.Finished;
        }

        /// <summary>Takes an object out of the scene to serve as a prefab.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            return go;
        }

        static void DestroyNow(Object o)
        {
            if (o is GameObject go)
            {
                if (go.destroyed) return;
                go.transform.SetParent(null, false);
                MarkDestroyed(go);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        /// <summary>Runs a script's code as Unity does: an exception goes to the log and the game goes on.</summary>
        public static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogError(e.InnerException ?? e); }
        }

        static void Call(MonoBehaviour b, string name)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            if (m != null) Run(() => m.Invoke(b, null));
        }
    }
}
