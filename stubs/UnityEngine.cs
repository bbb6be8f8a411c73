// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): the members that the
// game's scripts call, and Engine, through which a host (example/, tests/) registers scene set-ups and runs frames.
// Nothing is drawn and no sound is heard here: what a player would hear is printed.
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
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Takes only GameObjects here: a component makes the cast throw, whereas Unity destroys
        /// just that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
        /// <summary>
        /// A component makes the cast throw here, whereas Unity keeps the component's whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        public static T FindObjectOfType<T>() => FindObjectsOfType<T>().FirstOrDefault();
        public static Object FindObjectOfType(Type type) => Engine.Live().SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
        public static T[] FindObjectsOfType<T>() => Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();

        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = original.Copy(parent);
            copy.name = original.name + "(Clone)";
            Engine.Wake(copy);
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// No OnEnable or OnDisable is ever sent in this stub, unlike Unity, which sends them when
        /// an object is turned on or off.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
            {
                Engine.Wake(this);
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Awake is not called here when a script is added to an active object, as Unity does; it
        /// waits for Engine.Wake.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        /// <summary>
        /// Any tag is accepted here, and an undefined one gives an empty array, while Unity throws
        /// for a tag not defined in its settings.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Live().Where(g => g.tag == tag).ToArray();

        // Calls the method on every script of this object, private and inherited ones included.
        public void SendMessage(string methodName, params object[] args)
        {
            foreach (var script in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(script, methodName, args);
            }
        }

        internal GameObject Copy(Transform parent)
        {
            // Fields are copied shallowly: a copied script's reference to an object inside the
            // original still points at the original, whereas Unity's Instantiate points it at the
            // matching object in the copy.
            var copy = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            copy.transform.parent = parent;
            foreach (var component in components.Skip(1))
            {
                var clone = component.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in transform.children.ToList())
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component Clone()
        {
            var clone = (Component)MemberwiseClone();
            clone.awoken = clone.started = false;
            return clone;
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.After(time, () => Engine.Call(this, methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Repeat(methodName, Engine.now + time, repeatRate);

        void Repeat(string methodName, double due, float repeatRate) => Engine.timers.Add((due, () =>
        {
            if (this == null)
            {
                return;
            }
            Engine.Call(this, methodName);
            Repeat(methodName, due + repeatRate, repeatRate);
        }));

        /// <summary>
        /// Returns nothing, and here the routine stops only when its script is destroyed; Unity
        /// returns a Coroutine and also stops it when the object is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    }

    public class Camera : Behaviour
    {
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");
    }

    public enum RigidbodyType2D { Dynamic, Static }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
    }

    public class Collider2D : Behaviour { }

    public class SpriteRenderer : Behaviour { }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
        public GameObject gameObject { get; }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public float volume = 1;
        double end;

        public bool isPlaying => Engine.now < end;

        public void Play()
        {
            end = loop ? double.MaxValue : Engine.now + clip.length;
            Console.WriteLine((loop ? "music " : "sound ") + clip.name + (mute ? " (muted)" : ""));
        }

        public void Stop() => end = 0;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public class SerializeField : Attribute { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, WSAPlayerX86, WSAPlayerX64, WSAPlayerARM }

    public static class Application
    {
        // A phone's own rate until a script sets one.
        public static int targetFrameRate = 30;
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Assembly-CSharp");

        public static void OpenURL(string url) => Console.WriteLine("opens " + url);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// A fixed step, not a measured one as in Unity: at the default 30 frames and timeScale 1,
        /// each frame is 1/30 s.
        /// </summary>
        public static float deltaTime => timeScale / Application.targetFrameRate;
    }

    // Kept as JSON in a file in persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        internal static string file;
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                var path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != file)
                {
                    file = path;
                    prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static string GetString(string key) => Prefs.TryGetValue(key, out var value) ? value : "";

        public static void SetString(string key, string value)
        {
            Prefs[key] = value;
            Save();
        }

        public static void DeleteKey(string key)
        {
            Prefs.Remove(key);
            Save();
        }

        public static void Save()
        {
            var json = JsonSerializer.Serialize(Prefs);
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(file, json);
        }
    }

    public static class ScreenCapture
    {
        // Writes a blank 1x1 PNG where a phone writes the screenshot: persistentDataPath/filename.
        public static void CaptureScreenshot(string filename)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllBytes(Path.Combine(Application.persistentDataPath, filename), Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg=="));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Mathf
    {
        public static float Min(float a, float b) => Math.Min(a, b);
    }

    // The host's side of the engine: scene set-ups, the frame loop and the clock.
    public static class Engine
    {
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene { get; private set; }
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        internal static readonly List<(double due, Action act)> timers = new List<(double, Action)>();
        static readonly List<Action> endOfFrame = new List<Action>();
        internal static double now;
        internal static string pending;

        public static List<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

        // An object outside the scene, for scripts to Instantiate.
        public static GameObject Prefab(string name)
        {
            var prefab = new GameObject(name);
            objects.Remove(prefab);
            return prefab;
        }

        // Drops every object but those kept by DontDestroyOnLoad, builds the scene and wakes it.
        public static void Load(string name)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
            {
                Remove(g);
            }
            Console.WriteLine("scene " + name);
            scene = name;
            scenes[name]();
            foreach (var g in objects.Where(g => g.transform.parent == null).ToList())
            {
                Wake(g);
            }
        }

        public static void Frame()
        {
            var due = timers.Where(t => t.due <= now).OrderBy(t => t.due).ToList();
            timers.RemoveAll(t => t.due <= now);
            due.ForEach(t => t.act());
            foreach (var script in Live().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
            {
                if (script.gameObject.activeInHierarchy && script.enabled)
                {
                    if (!script.started)
                    {
                        script.started = true;
                        Call(script, "Start");
                    }
                    Call(script, "Update");
                }
            }
            var ends = endOfFrame.ToList();
            endOfFrame.Clear();
            ends.ForEach(act => act());
            doomed.ToList().ForEach(Remove);
            doomed.Clear();
            now += Time.deltaTime;
            // A scene loaded in this frame runs its first frame at once, so what the host sees next has started.
            if (pending != null)
            {
                var name = pending;
                pending = null;
                Load(name);
                Frame();
            }
        }

        public static void Run(double seconds)
        {
            for (var end = now + seconds - 1e-6; now < end;)
            {
                Frame();
            }
        }

        // Forgets every object, timer and cached preference, as a new start of the program does.
        public static void Reset()
        {
            objects.ToList().ForEach(Remove);
            doomed.Clear();
            timers.Clear();
            endOfFrame.Clear();
            pending = null;
            PlayerPrefs.file = null;
            Application.targetFrameRate = 30;
        }

        internal static void After(double seconds, Action act) => timers.Add((now + seconds, act));

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner == null || !routine.MoveNext())
            {
                return;
            }
            Action next = () => Step(owner, routine);
            if (routine.Current is WaitForSeconds wait)
            {
                After(wait.seconds, next);
            }
            else if (routine.Current is WaitForEndOfFrame)
            {
                endOfFrame.Add(next);
            }
            else
            {
                After(0, next);
            }
        }

        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy)
            {
                return;
            }
            foreach (var script in g.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Call(script, "Awake");
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Wake(child.gameObject);
            }
        }

        // Calls a script's method by name, as Unity's messages do; an error in it is printed and play goes on.
        internal static void Call(MonoBehaviour script, string method, params object[] args)
        {
            if (script == null)
            {
                return;
            }
            for (var type = script.GetType(); type != null; type = type.BaseType)
            {
                var m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == args.Length);
                if (m != null)
                {
                    try
                    {
                        m.Invoke(script, m.GetParameters().Select((p, i) => p.ParameterType.IsInstanceOfType(args[i]) ? args[i] : Convert.ChangeType(args[i], p.ParameterType)).ToArray());
                    }
                    catch (Exception e)
                    {
                        Debug.LogError((e.InnerException ?? e).ToString());
                    }
                    return;
                }
            }
        }

        static void Remove(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            g.transform.children.ToList().ForEach(child => Remove(child.gameObject));
            g.transform.parent = null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Selectable : Behaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// An unregistered name makes the next frame's Load throw KeyNotFoundException, where Unity
        /// logs an error and keeps the current scene.
        /// </summary>
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
