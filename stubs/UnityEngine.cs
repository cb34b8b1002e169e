// Stand-in for the Unity engine (namespace UnityEngine), which can't run here. It keeps the
// objects, components, frame loop, time, scenes' objects, saved prefs, 2D bodies, animator,
// audio and camera state that the game's scripts, the example and the tests use, and nothing
// more. Nothing is drawn or heard. Engine.Frame(dt) is the loop a host calls once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return ReferenceEquals(a, b) || ((a is null || a.destroyed) && (b is null || b.destroyed));
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) { return other is Object o && this == o; }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj, float t = 0f) { Engine.doomed.Add((obj, Time.time + t)); }

        /// <summary>
        /// Only a GameObject can be passed here, because a Component fails the cast, whereas Unity
        /// keeps the component's whole object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }

        /// <summary>The components of type T on active objects.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Only components are searched, so asking for GameObject finds nothing here, whereas
            // Unity's FindObjectsOfType also returns game objects.
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        /// <summary>Copies the object, its children and its components' public fields.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here, so a component fails the cast, whereas Unity
            // clones that component's object and returns the clone's component; the rotation
            // carries no data and is ignored.
            GameObject copy = Engine.Copy((GameObject)(Object)original);
            copy.transform.position = position;
            Engine.Sync(copy);
            return (T)(Object)copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        internal bool active = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            Engine.Sync(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            Engine.Sync(this);
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>()
        {
            return Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.ToList().SelectMany(c => c.gameObject.Tree()));
        }

        /// <summary>Calls the named method, private ones too, on every script of an active object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy)
            {
                return;
            }
            // A message that no script can take is skipped without a word, whereas Unity by
            // default logs an error that it has no receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(b, methodName, value);
            }
        }

        public void BroadcastMessage(string methodName)
        {
            foreach (GameObject o in Tree().ToList())
            {
                o.SendMessage(methodName);
            }
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that matches no active object gives null here, even one that Unity rejects by
            // throwing because it isn't defined.
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public void BroadcastMessage(string methodName) { gameObject.BroadcastMessage(methodName); }
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        internal bool awoken, isOn, started;

        public bool enabled
        {
            get { return isEnabled; }
            set { isEnabled = value; Engine.Sync(gameObject); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// On an inactive object the routine is dropped without a word at its first step, whereas
        /// Unity logs an error that the coroutine couldn't be started.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Run(this, routine); }

        public void StartCoroutine(string methodName, object value)
        {
            Engine.Run(this, (IEnumerator)Engine.Call(this, methodName, value));
        }

        public void StopAllCoroutines() { Engine.routines.RemoveAll(r => r.owner == this); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add((this, methodName, Time.time + time)); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position is only the sum of local positions up the chain, so unlike in Unity a
            // parent's scale and rotation don't affect it.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 p = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = p;
                Engine.Sync(gameObject);
            }
        }

        /// <summary>
        /// There is no rotation, so these are always the world axes, whereas Unity turns them with
        /// the object.
        /// </summary>
        public Vector3 up { get { return Vector3.up; } }
        public Vector3 right { get { return Vector3.right; } }
        public int childCount { get { return children.Count; } }
        public void Translate(Vector3 translation) { position += translation; }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Only direct children are matched by name, whereas Unity's Find also follows a path
        /// separated by '/' into deeper levels.
        /// </summary>
        public Transform Find(string n) { return children.FirstOrDefault(c => c.name == n); }
        public Transform FindChild(string n) { return Find(n); }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Component
    {
        public Vector2 sizeDelta;
    }

    /// <summary>The frame loop and object registry that the engine itself would run.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static string pendingScene;
        static int frameCount;

        /// <summary>Objects that no camera draws, as the host says: they get no OnWillRenderObject.</summary>
        public static readonly HashSet<GameObject> Undrawn = new HashSet<GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float until;
            public bool endOfFrame;
            public int frame;
        }

        /// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
        public static void Frame(float dt)
        {
            frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            // FixedUpdate runs exactly once per frame with that frame's delta, whereas Unity runs
            // it zero or more times per frame on a fixed time step.
            Each("FixedUpdate");
            foreach (Rigidbody2D body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).ToList())
            {
                if (body != null && body.simulated)
                {
                    // Constraints are not applied, so a body with FreezePositionY still moves
                    // vertically, which Unity's physics prevents.
                    body.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                }
            }
            Each("Update");
            foreach (var due in invokes.Where(i => Time.time >= i.at).ToList())
            {
                invokes.Remove(due);
                if (!due.owner.destroyed)
                {
                    Call(due.owner, due.method);
                }
            }
            Resume(r => !r.endOfFrame && r.frame < frameCount && Time.time >= r.until);
            Each("LateUpdate");
            // Every live script gets OnWillRenderObject unless the host lists its object in
            // Undrawn, whereas Unity calls it only for objects with a renderer that a camera sees.
            foreach (MonoBehaviour b in Live().Where(b => !Undrawn.Contains(b.gameObject)))
            {
                Call(b, "OnWillRenderObject");
            }
            Resume(r => r.endOfFrame);
            // Destruction waits until the end of the frame, after render callbacks and
            // end-of-frame coroutines, whereas Unity destroys after the Update loop but before
            // rendering.
            foreach (var due in doomed.Where(d => Time.time >= d.at).ToList())
            {
                doomed.Remove(due);
                Kill(due.obj);
            }
            if (pendingScene != null)
            {
                string sceneName = pendingScene;
                pendingScene = null;
                foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList())
                {
                    Kill(o);
                }
                SceneManager.Loaded(sceneName);
            }
        }

        /// <summary>Destroys every object and forgets all timers, for a clean start.</summary>
        public static void Reset()
        {
            foreach (GameObject o in objects.ToList())
            {
                Kill(o);
            }
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            pendingScene = null;
            Undrawn.Clear();
            Time.timeScale = 1f;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(b => b.isOn)
                .OrderBy(b => b.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToList();
        }

        static void Each(string message)
        {
            foreach (MonoBehaviour b in Live().Where(b => b.started))
            {
                if (b.isOn)
                {
                    Call(b, message);
                }
            }
        }

        /// <summary>Calls Awake, OnEnable and OnDisable as the objects' active and enabled states now ask.</summary>
        internal static void Sync(GameObject o)
        {
            foreach (Behaviour b in o.components.OfType<Behaviour>().ToList())
            {
                bool active = o.activeInHierarchy && !b.destroyed;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                bool on = o.activeInHierarchy && !b.destroyed && b.enabled;
                if (on != b.isOn)
                {
                    b.isOn = on;
                    Call(b, on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in o.transform.children.ToList())
            {
                Sync(child.gameObject);
            }
        }

        /// <summary>
        /// Destroyed behaviours get OnDisable but never OnDestroy, which Unity calls after
        /// OnDisable.
        /// </summary>
        internal static void Kill(Object obj)
        {
            if (obj is GameObject o)
            {
                foreach (GameObject part in o.Tree().ToList())
                {
                    part.destroyed = true;
                    part.components.ForEach(c => c.destroyed = true);
                    objects.Remove(part);
                    Sync(part);
                }
                o.transform.parent?.children.Remove(o.transform);
            }
            else if (obj is Component c && !c.destroyed)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                if (c is Behaviour b && b.isOn)
                {
                    b.isOn = false;
                    Call(b, "OnDisable");
                }
            }
            routines.RemoveAll(r => r.owner.destroyed);
        }

        internal static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.active = original.activeSelf;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component twin = (Component)Activator.CreateInstance(c.GetType());
                // Every public field is copied, even types Unity doesn't serialize, and non-public
                // fields keep their defaults; references to the original or its children are not
                // redirected into the clone, as Unity redirects them.
                foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object value = f.GetValue(c);
                    // A serialized list is copied, as Unity copies it; other references are shared.
                    f.SetValue(twin, value is IList && value.GetType().IsGenericType ? Activator.CreateInstance(value.GetType(), value) : value);
                }
                if (c is Behaviour b)
                {
                    ((Behaviour)twin).isEnabled = b.enabled;
                }
                copy.Attach(twin);
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject part = Copy(child.gameObject);
                part.name = child.name;
                part.transform.parentTransform = copy.transform;
                copy.transform.children.Add(part.transform);
                part.transform.localPosition = child.localPosition;
            }
            return copy;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Resume(Func<Routine, bool> due)
        {
            foreach (Routine r in routines.Where(due).ToList())
            {
                if (routines.Contains(r))
                {
                    Step(r);
                }
            }
        }

        static void Step(Routine r)
        {
            if (!r.owner.gameObject.activeInHierarchy || !r.body.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.frame = frameCount;
            // Only WaitForEndOfFrame and WaitForSeconds are told apart, and any other yielded
            // value, a nested IEnumerator too, waits one frame, whereas Unity first runs a nested
            // routine to its end.
            r.endOfFrame = r.body.Current is WaitForEndOfFrame;
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        /// <summary>Calls a method by name, private ones too, with the value when it takes one.</summary>
        internal static object Call(object target, string methodName, object value = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                }
                methods[(type, methodName)] = m;
            }
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                // The script's exception is rethrown, which ends the frame for every script after
                // it, whereas Unity logs exceptions from callbacks and goes on with the others.
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>Scripts with a higher order run after those with a lower one; the default is 0.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public readonly int order;
        public DefaultExecutionOrder(int order) { this.order = order; }
    }

    public enum RuntimePlatform
    {
        Android,
        IPhonePlayer,
        WindowsPlayer
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "platformer-save");

        /// <summary>Where saved data lives; a host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>The platform the game runs on; Android unless a host says otherwise.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
    }

    /// <summary>Saved key/value data, kept in memory and in one file under persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Data
        {
            get
            {
                if (loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    data = new Dictionary<string, object>();
                    foreach (string line in File.Exists(FilePath) ? File.ReadAllLines(FilePath) : new string[0])
                    {
                        string[] part = line.Split('\t', 3);
                        data[part[1]] = part[0] == "i" ? int.Parse(part[2], CultureInfo.InvariantCulture)
                            : part[0] == "f" ? float.Parse(part[2], CultureInfo.InvariantCulture) : (object)part[2];
                    }
                }
                return data;
            }
        }

        static T Get<T>(string key, T defaultValue) { return Data.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }

        /// <summary>
        /// Values reach the file only through Save, whereas Unity also writes its prefs on quit and
        /// keeps them in the platform's own store.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Data.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + p.Key + "\t"
                + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>Reads a local file.</summary>
    public class WWW
    {
        public readonly string text;
        /// <summary>
        /// The argument is read at once as a file path, so a URL with a scheme is taken as a file
        /// name, whereas Unity's WWW fetches URLs asynchronously.
        /// </summary>
        public WWW(string url) { text = File.ReadAllText(url); }
    }

    /// <summary>Engine assets by path: what the host registered, else null.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static void Register(string path, Object asset) { assets[path] = asset; }
        public static T Load<T>(string path) where T : Object { return assets.TryGetValue(path, out Object a) ? a as T : null; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
        public Rect rect;
    }

    /// <summary>Keeps what plays; there is no sound device.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop because no clip ever ends here, whereas in Unity it
        /// turns false when the clip finishes.
        /// </summary>
        public void Play() { isPlaying = clip != null; }
        public void Stop() { isPlaying = false; }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay
    }

    /// <summary>Where UI is drawn; a higher sortingOrder draws above a lower one.</summary>
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect = 16f / 9f;
        public Color backgroundColor;

        /// <summary>The active camera tagged MainCamera.</summary>
        public static Camera main
        {
            // The first active object tagged MainCamera decides even when its Camera is disabled
            // or missing, whereas Unity returns the first enabled Camera with that tag.
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }
    }

    public class Animator : Behaviour
    {
        string state = "";
        /// <summary>
        /// The trigger's name becomes the state at once and the layer is ignored, whereas in Unity
        /// a trigger only fires the controller's transitions, which run in a later update.
        /// </summary>
        public void SetTrigger(string name) { state = name; }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }
    }

    public struct AnimatorStateInfo
    {
        readonly string state;
        public AnimatorStateInfo(string state) { this.state = state; }
        public bool IsName(string name) { return state == name; }
    }

    public enum ForceMode2D
    {
        Impulse
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        FreezePositionY = 2,
        FreezeRotation = 4
    }

    /// <summary>A body that moves by its velocity; no gravity and no collision solving.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool simulated = true;
        public RigidbodyConstraints2D constraints;

        /// <summary>An impulse on a body of mass 1: the velocity changes by the force.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            velocity += force;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        public Bounds bounds
        {
            // Only the scaled size is set and the center stays at zero, whereas Unity's bounds are
            // centered on the collider in world space.
            get { return new Bounds { size = new Vector3(size.x * Mathf.Abs(transform.localScale.x), size.y * Mathf.Abs(transform.localScale.y), 0f) }; }
        }
    }

    /// <summary>A contact, raised by the host as the physics engine.</summary>
    public class Collision2D
    {
        public readonly GameObject gameObject;
        public Collision2D(GameObject gameObject) { this.gameObject = gameObject; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct LayerMask
    {
        public int value;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        float Length() { return (float)Math.Sqrt(x * x + y * y); }
        public Vector2 normalized { get { float m = Length(); return m > 1e-5f ? this / m : zero; } }
        public static float Dot(Vector2 a, Vector2 b) { return a.x * b.x + a.y * b.y; }
        public static float Distance(Vector2 a, Vector2 b) { return (a - b).Length(); }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180f;
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
        public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        /// <summary>
        /// The generator is System.Random, so a seed gives other numbers than the same seed does in
        /// Unity.
        /// </summary>
        public static void InitState(int seed) { generator = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return minInclusive < maxExclusive ? generator.Next(minInclusive, maxExclusive) : minInclusive; }
    }
}
