// Stand-in for the Unity engine (UnityEngine): game objects, components, the MonoBehaviour life cycle
// and coroutines, run frame by frame by UnityHost. Not the engine: only what the game's scripts, the
// example and the tests use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;
        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static Object Instantiate(Object original)
        {
            // Only a GameObject can be copied here, and only with its own components, not its
            // children. Unity's Instantiate copies any Object, and a GameObject with its whole
            // hierarchy.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject(source.name + "(Clone)");
            foreach (Component component in source.components.Skip(1))
                copy.Attach((Component)component.MemberwiseClone());
            return copy;
        }

        public static void Destroy(Object obj)
        {
            // Destruction happens at once and takes only a GameObject. Unity defers destruction to
            // the end of the frame and can also destroy a single component.
            GameObject target = (GameObject)obj;
            foreach (GameObject g in target.Tree().AsEnumerable().Reverse())
            {
                if (g.activeInHierarchy)
                    foreach (Behaviour b in g.components.OfType<Behaviour>()) b.Activated(false);
                g.MarkDestroyed();
                UnityHost.objects.Remove(g);
            }
            target.transform.SetParent(null);
        }

        public static void DestroyImmediate(Object obj) => Destroy(obj);

        public static void DontDestroyOnLoad(Object target) => (target as GameObject ?? ((Component)target).gameObject).kept = true;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;

        public GameObject(string name)
        {
            this.name = name;
            transform = new RectTransform();
            Attach(transform);
            UnityHost.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            List<GameObject> tree = Tree();
            List<bool> before = tree.Select(g => g.activeInHierarchy).ToList();
            activeSelf = value;
            for (int i = 0; i < tree.Count; i++)
                if (tree[i].activeInHierarchy != before[i])
                    foreach (Behaviour b in tree[i].components.OfType<Behaviour>().ToList()) b.Activated(value);
        }

        /// <summary>
        /// RequireComponent is not honored here, while Unity adds the required components along
        /// with the new one.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour b)
            {
                b.awoken = b.started = false;
                if (activeInHierarchy) b.Activated(true);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).FirstOrDefault();

        internal void MarkDestroyed()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
        }

        internal List<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree())).ToList();

        public static GameObject FindGameObjectWithTag(string tag) => UnityHost.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        public Transform parent { get; private set; }
        public Vector3 localScale = Vector3.one;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        internal bool awoken, started;
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (awoken && gameObject.activeInHierarchy && !UnityHost.building) Send(value ? "OnEnable" : "OnDisable");
            }
        }

        // Its object became active or inactive in the hierarchy.
        internal void Activated(bool active)
        {
            if (UnityHost.building) return;
            if (active)
            {
                if (!awoken) { awoken = true; Send("Awake"); }
                if (enabled) Send("OnEnable");
            }
            else
            {
                if (awoken && enabled) Send("OnDisable");
                UnityHost.StopCoroutines(this);
            }
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();

        // Calls one of Unity's messages (or an Invoke target), private ones included, if the script has it.
        internal void Send(string method, params object[] args)
        {
            (Type, string, int) key = (GetType(), method, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
                messages[key] = m;
            }
            try { m?.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => UnityHost.StartCoroutine(this, routine);

        public void StopAllCoroutines() => UnityHost.StopCoroutines(this);

        /// <summary>
        /// Invoke runs as a coroutine in this stub, so StopAllCoroutines cancels it; in Unity only
        /// CancelInvoke does.
        /// </summary>
        public void Invoke(string methodName, float time) => StartCoroutine(InvokeLater(methodName, time));

        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Send(methodName);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public sealed class WaitUntil : YieldInstruction
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        public bool allowSceneActivation = true;
        public bool isDone { get; internal set; }
    }

    public static class Time
    {
        public static float deltaTime => UnityHost.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception exception) => Console.WriteLine(exception.GetType().Name + ": " + exception.Message);
    }

    public static class Application
    {
        static string dataPath;
        /// <summary>
        /// These names are fixed here; Unity takes them from the player settings.
        /// </summary>
        public static string companyName => "DefaultCompany";
        public static string productName => "Story";
        public static string identifier => "com." + companyName + "." + productName;

        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }

        public static string streamingAssetsPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");

        public static void OpenURL(string url) => Console.WriteLine("[browser] opens " + url);

        /// <summary>
        /// Only sets a flag that the host checks, where Unity ends the player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[app] quits");
            UnityHost.quitCalled = true;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path) => assets.TryGetValue(path, out Object asset) ? asset : null;

        // For the host: an asset that Load finds under this path (a prefab is kept out of the scenes).
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject prefab) UnityHost.objects.Remove(prefab);
            assets[path] = asset;
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
    }

    public static class Mathf
    {
        public static int RoundToInt(float f) => (int)Math.Round(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public record struct Color(float r, float g, float b, float a = 1f)
    {
        public static Color white => new Color(1, 1, 1, 1);
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    // Named assets; a blank one is made with a name.
    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Texture2D : Object { public Texture2D(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class CanvasRenderer : Component
    {
        float alpha = 1f;
        public void SetAlpha(float alpha) { this.alpha = alpha; }
        public float GetAlpha() => alpha;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only prints. isPlaying stays true until Pause, unlike Unity, where it turns false
        /// when a clip that does not loop ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("[sound] " + name + " plays " + clip?.name);
        }

        public void Pause() { isPlaying = false; }

        public void PlayOneShot(AudioClip clip) => Console.WriteLine("[sound] " + name + " plays once " + clip?.name);
    }

    public class Animator : Behaviour
    {
        public string lastTrigger { get; private set; }
        /// <summary>
        /// Unity passes a trigger to the controller's state machine; here the trigger is only
        /// stored for the host to read.
        /// </summary>
        public void SetTrigger(string name) { lastTrigger = name; }
    }
}
