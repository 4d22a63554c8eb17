// Stand-in for the Unity engine (no registry serves it): the members of UnityEngine that the
// game's scripts call, with the engine's life cycle, coroutines, time and scene loading.
// EngineHost, at the end, is the stand-in's own hook for the program that plays the engine's
// part; it is not engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal bool destroyed;

        public virtual string name { get { return ownName; } set { ownName = value; } }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(object)original).gameObject;
            GameObject clone = EngineHost.Clone(source, null);
            clone.name = source.name + "(Clone)";
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            EngineHost.AwakeTree(clone);
            if (original is GameObject)
            {
                return clone as T;
            }
            return clone.GetComponent(original.GetType()) as T;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            EngineHost.Keep(go.transform.root.gameObject);
        }

        public static void Destroy(Object obj)
        {
            // Destroy here removes the whole GameObject of a component, with its children, and
            // calls OnDestroy at once. Unity removes only the given component and waits until the
            // end of the frame.
            EngineHost.Drop(obj as GameObject ?? ((Component)obj).gameObject);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        bool active = true;
        internal bool isPrefab;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, new Type[0]) { }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            foreach (Type type in types)
            {
                if (!typeof(Transform).IsAssignableFrom(type))
                {
                    AddComponent(type);
                }
            }
            EngineHost.Register(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Showing or hiding calls no OnEnable or OnDisable here, unlike Unity. Showing only runs
        /// Awake for components not yet awoken.
        /// </summary>
        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            active = value;
            EngineHost.Print((value ? "shown " : "hidden ") + name);
            if (value)
            {
                EngineHost.AwakeTree(this);
            }
        }

        internal void SetActiveQuietly(bool value)
        {
            active = value;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
        }

        public Component AddComponent(Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            Attach(component);
            if (!EngineHost.building && !isPrefab && activeInHierarchy)
            {
                EngineHost.AwakeTree(this);
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public Component GetComponent(Type type)
        {
            return components.FirstOrDefault(type.IsInstanceOfType);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T own = GetComponent<T>();
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>
        /// A name containing '/' is compared whole here. Unity reads such a name as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            return EngineHost.Live().FirstOrDefault(go => go.name == name && go.activeInHierarchy);
        }

        /// <summary>
        /// Any tag is accepted here, and one that no live object carries gives null. Unity throws
        /// when the tag is not defined in the project.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            return EngineHost.Live().FirstOrDefault(go => go.tag == tag && go.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal bool awoken;
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        /// <summary>
        /// Toggling runs only the OnEnabledChanged hook here, with no OnEnable or OnDisable, unlike
        /// Unity.
        /// </summary>
        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    OnEnabledChanged();
                }
            }
        }

        internal virtual void OnEnabledChanged() { }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            IEnumerator routine = (IEnumerator)EngineHost.Method(GetType(), methodName).Invoke(this, null);
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutine(this, methodName);
        }

        public void Invoke(string methodName, float time)
        {
            EngineHost.Invoke(this, methodName, time);
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 eulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 world = position;
                if (parentTransform != null)
                {
                    parentTransform.children.Remove(this);
                }
                parentTransform = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world;
            }
        }

        public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
        public int childCount { get { return children.Count; } }

        public Vector3 position
        {
            // Parent rotation and scale are ignored here: the world position is just the sum of
            // the local positions up the chain. Unity also rotates and scales by each parent. For
            // example, a child at local (1, 0, 0) under a parent at (2, 0, 0) that is turned 90°
            // about y is at (3, 0, 0) here.
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Quaternion rotation
        {
            // eulerAngles here holds the object's own angles, and rotation ignores the parent. In
            // Unity both are in world space, and the local angles are localEulerAngles.
            get { return Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z); }
            set { eulerAngles = value.eulerAngles; }
        }

        // Yaw about the vertical axis, then pitch, as the engine turns a forward vector.
        public Vector3 forward
        {
            get
            {
                double yaw = eulerAngles.y * Math.PI / 180, pitch = eulerAngles.x * Math.PI / 180;
                return new Vector3((float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)-Math.Sin(pitch), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
            }
            set
            {
                double length = Math.Sqrt(value.x * value.x + value.y * value.y + value.z * value.z);
                if (length < 1e-6)
                {
                    return;
                }
                float yaw = (float)(Math.Atan2(value.x, value.z) * 180 / Math.PI);
                float pitch = (float)(-Math.Asin(value.y / length) * 180 / Math.PI);
                // The roll in z is kept here. Unity's forward setter builds the rotation with
                // LookRotation, which sets the roll to zero.
                eulerAngles = new Vector3((pitch + 360) % 360, (yaw + 360) % 360, eulerAngles.z);
            }
        }

        public void LookAt(Vector3 worldPosition)
        {
            forward = worldPosition - position;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(child => child.name == name);
        }
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;
        internal int resumeFrame;
        internal double resumeTime;
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
        }
    }

    /// <summary>Held as Euler angles: the scripts only build, copy and read them back.</summary>
    public struct Quaternion
    {
        Vector3 euler;

        public static Quaternion identity { get { return new Quaternion(); } }
        public Vector3 eulerAngles { get { return euler; } }

        public static Quaternion Euler(float x, float y, float z)
        {
            return new Quaternion { euler = new Vector3(x, y, z) };
        }
    }

    public struct Color
    {
        public float r;
        public float g;
        public float b;
        public float a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        internal const float frameTime = 1f / 60f;
        internal static double scaledClock;
        internal static double clock;
        internal static int frameCount;

        /// <summary>
        /// Every frame lasts exactly 1/60 s of clock here. In Unity, deltaTime is the measured
        /// length of the last frame, scaled.
        /// </summary>
        public static float deltaTime { get { return frameTime * timeScale; } }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Print(message == null ? "Null" : message.ToString());
        }
    }

    public static class Random
    {
        static System.Random source = new System.Random();

        public static void InitState(int seed)
        {
            source = new System.Random(seed);
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : source.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)source.NextDouble() * (max - min);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// This is a fixed portrait size here. Unity reports the device's actual screen.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
        public static int sleepTimeout;
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        Japanese,
        Korean,
        ChineseSimplified,
        ChineseTraditional
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage
        {
            get
            {
                // The language comes from the LANG variable here, and only Korean, Japanese,
                // Chinese or English can come back. Unity asks the operating system and knows many
                // more languages.
                string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
                if (lang.StartsWith("ko")) return SystemLanguage.Korean;
                if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
                if (lang.StartsWith("zh")) return SystemLanguage.Chinese;
                return SystemLanguage.English;
            }
        }

        public static void OpenURL(string url)
        {
            EngineHost.Print("open URL " + url);
        }

        public static void Quit()
        {
            EngineHost.Print("quit");
            EngineHost.quit = true;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return EngineHost.keysDown.Contains(key);
        }
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        internal static string file;

        public static int GetInt(string key)
        {
            int value;
            return values.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            if (file != null)
            {
                // Each SetInt rewrites the whole file at once here. Unity writes prefs to disk on
                // PlayerPrefs.Save or when the application quits.
                File.WriteAllLines(file, values.Select(pair => pair.Key + "=" + pair.Value));
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;

        // Animation is not played here.
        public void SetTrigger(string name) { }

        public void SetBool(string name, bool value) { }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public float volume = 1f;
        bool playing;

        // A one-shot sound has no length here, so only a looping one stays playing, until it is
        // destroyed.
        public bool isPlaying { get { return playing && loop && !destroyed; } }

        public void Play()
        {
            playing = true;
            EngineHost.Print("sound " + name + " (volume " + volume.ToString("0.0", CultureInfo.InvariantCulture) + ")");
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// The stand-in's own hook for the program that plays the engine's part (not engine API):
    /// scene builders, the frame loop, key presses and the PlayerPrefs file.
    /// </summary>
    public static class EngineHost
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<GameObject> kept = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<double, Action>> invokes = new List<KeyValuePair<double, Action>>();
        static int pendingScene = -1;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool building;

        /// <summary>Where each line of what the player sees or hears goes.</summary>
        public static Action<string> output = Console.WriteLine;
        public static bool quit;
        public static int loadedScene = -1;

        public static void RegisterScene(int index, Action builder)
        {
            builders[index] = builder;
        }

        /// <summary>Back to a device switched on: no objects, time 0, and the prefs of the file (or none).</summary>
        public static void Reset(string prefsFile)
        {
            Destroy(scene.Concat(kept).ToList());
            kept.Clear();
            coroutines.Clear();
            invokes.Clear();
            keysDown.Clear();
            DG.Tweening.DOTween.Clear();
            pendingScene = -1;
            loadedScene = -1;
            quit = false;
            Time.timeScale = 1f;
            Time.clock = Time.scaledClock = 0;
            Time.frameCount = 0;
            PlayerPrefs.values.Clear();
            PlayerPrefs.file = prefsFile;
            if (prefsFile != null && File.Exists(prefsFile))
            {
                foreach (string line in File.ReadAllLines(prefsFile))
                {
                    string[] pair = line.Split('=');
                    PlayerPrefs.values[pair[0]] = int.Parse(pair[1], CultureInfo.InvariantCulture);
                }
            }
        }

        public static void LoadScene(int index)
        {
            pendingScene = index;
            if (loadedScene < 0)
            {
                LoadPendingScene();
            }
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
            Frame();
        }

        /// <summary>Runs the game for that many seconds of the clock, in frames of 1/60 s.</summary>
        public static void Advance(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.frameTime);
            for (int i = 0; i < frames && !quit; i++)
            {
                Frame();
            }
        }

        /// <summary>The live component of that type, in the scene or kept across loads.</summary>
        public static T Find<T>()
        {
            return Live().SelectMany(go => go.components).OfType<T>().FirstOrDefault();
        }

        public static Component Find(string typeName)
        {
            return Live().SelectMany(go => go.components).FirstOrDefault(c => c.GetType().Name == typeName);
        }

        /// <summary>A tap on a button: runs the call as the engine runs a script.</summary>
        public static void Tap(Action call)
        {
            Guard(call);
        }

        /// <summary>Takes a built object and its children out of the scene, as a prefab.</summary>
        public static GameObject MakePrefab(GameObject prefab)
        {
            foreach (GameObject go in Tree(prefab))
            {
                go.isPrefab = true;
                scene.Remove(go);
            }
            return prefab;
        }

        internal static void Print(string line)
        {
            if (!building)
            {
                output(string.Format(CultureInfo.InvariantCulture, "[{0,7:0.00}] {1}", Time.clock, line));
            }
        }

        internal static IEnumerable<GameObject> Live()
        {
            return scene.Concat(kept).ToList();
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (Transform child in root.transform.children.ToList())
            {
                foreach (GameObject go in Tree(child.gameObject))
                {
                    yield return go;
                }
            }
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        internal static void Drop(GameObject root)
        {
            Destroy(Tree(root).Where(go => scene.Remove(go) | kept.Remove(go)).ToList());
        }

        internal static void Keep(GameObject root)
        {
            foreach (GameObject go in Tree(root))
            {
                if (scene.Remove(go))
                {
                    kept.Add(go);
                }
            }
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.name);
            clone.tag = source.tag;
            clone.transform.parent = parent;
            clone.transform.localPosition = source.transform.localPosition;
            clone.transform.eulerAngles = source.transform.eulerAngles;
            clone.transform.localScale = source.transform.localScale;
            clone.SetActiveQuietly(source.activeSelf);
            foreach (Component component in source.components.Where(c => !(c is Transform)))
            {
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                for (Type type = component.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object value = field.GetValue(component);
                        // Every field is copied here, private ones too. References are shared as
                        // they are, and only arrays get a new array. Unity's Instantiate copies
                        // serialized fields only and points references within the copied hierarchy
                        // at the clone's own objects.
                        field.SetValue(copy, value is Array ? ((Array)value).Clone() : value);
                    }
                }
                if (component is Behaviour)
                {
                    ((Behaviour)copy).enabled = ((Behaviour)component).enabled;
                }
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }

        internal static void AwakeTree(GameObject root)
        {
            if (building || root.isPrefab || root.destroyed)
            {
                return;
            }
            foreach (GameObject go in Tree(root).Where(go => go.activeInHierarchy))
            {
                foreach (Component component in go.components.ToList())
                {
                    if (!component.awoken && component is MonoBehaviour)
                    {
                        component.awoken = true;
                        Call(component, "Awake");
                    }
                }
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        static void Call(Component component, string name)
        {
            MethodInfo method = Method(component.GetType(), name);
            if (method == null)
            {
                return;
            }
            Guard(() =>
            {
                object result = method.Invoke(component, null);
                if (result is IEnumerator)
                {
                    StartCoroutine((MonoBehaviour)component, (IEnumerator)result, name);
                }
            });
        }

        /// <summary>Runs a piece of script; what it throws is printed and the frame goes on.</summary>
        internal static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Print(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(MonoBehaviour owner, string methodName)
        {
            foreach (Coroutine coroutine in coroutines.Where(c => c.owner == owner && c.methodName == methodName))
            {
                coroutine.done = true;
            }
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            invokes.Add(new KeyValuePair<double, Action>(Time.scaledClock + time, () =>
            {
                if (!owner.gameObject.destroyed)
                {
                    Call(owner, methodName);
                }
            }));
        }

        static void Step(Coroutine coroutine)
        {
            bool more = false;
            Guard(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutine.done = true;
                return;
            }
            object current = coroutine.routine.Current;
            coroutine.resumeFrame = Time.frameCount + 1;
            coroutine.resumeTime = current is WaitForSeconds ? Time.scaledClock + ((WaitForSeconds)current).seconds - 1e-6 : 0;
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.clock += Time.frameTime;
            Time.scaledClock += Time.deltaTime;

            // Only Start and Update are called in a frame here. There is no FixedUpdate,
            // LateUpdate, OnEnable or OnDisable, unlike Unity.
            List<MonoBehaviour> behaviours = Live().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components).OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.gameObject.destroyed && behaviour.gameObject.activeInHierarchy && behaviour.enabled)
                {
                    Call(behaviour, "Update");
                }
            }

            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.owner.gameObject.destroyed)
                {
                    coroutine.done = true;
                }
                if (!coroutine.done && Time.frameCount >= coroutine.resumeFrame && Time.scaledClock >= coroutine.resumeTime)
                {
                    Step(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);

            foreach (KeyValuePair<double, Action> invoke in invokes.Where(i => Time.scaledClock >= i.Key).ToList())
            {
                invokes.Remove(invoke);
                invoke.Value();
            }

            DG.Tweening.DOTween.Update(Time.deltaTime);
            keysDown.Clear();
            LoadPendingScene();
        }

        static void Destroy(List<GameObject> objects)
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
                go.components.Where(c => c.awoken).ToList().ForEach(c => Call(c, "OnDestroy"));
            }
            objects.Clear();
        }

        static void LoadPendingScene()
        {
            if (pendingScene < 0)
            {
                return;
            }
            int index = pendingScene;
            pendingScene = -1;
            Destroy(scene);
            loadedScene = index;
            Print("scene " + index + " loaded");
            building = true;
            try
            {
                builders[index]();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject go in scene.Where(go => go.transform.parent == null).ToList())
            {
                AwakeTree(go);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        Sprite shown;

        public Color color = new Color(1, 1, 1, 1);
        public float fillAmount = 1f;

        public Sprite sprite
        {
            get { return shown; }
            set
            {
                shown = value;
                EngineHost.Print(name + " shows " + (value == null ? "nothing" : value.name));
            }
        }

        internal override void OnEnabledChanged()
        {
            EngineHost.Print((enabled ? "shown " : "hidden ") + name);
        }
    }

    public class Text : Behaviour
    {
        string shown = "";

        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                EngineHost.Print(name + ": " + value);
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            EngineHost.LoadScene(sceneBuildIndex);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    // The title names this namespace; none of its members is called.
    internal static class NamespaceOnly { }
}
