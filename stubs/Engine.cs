// Stand-in for the Unity engine, not Unity itself: its objects, components and scenes, and Engine, the
// small frame loop that does the engine's part (Awake, Start, Update, coroutines, time, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Here a destroyed object still converts to true, since only a null reference is false; in
        /// Unity a destroyed object tests false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Only a GameObject can be copied here: a component as original gives null and the
            // call fails. Unity copies the component's object and returns the copied component.
            var go = Engine.Clone(original as GameObject, null);
            go.transform.position = position;
            go.transform.rotation = rotation;
            Engine.Wake(go);
            return go as T;
        }

        /// <summary>
        /// A component passed here is not removed, unlike Unity, which destroys just that
        /// component. A GameObject is only flagged and taken off the object list once due.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add((obj as GameObject, Time.time + t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true, destroyed;
        public readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            components.Add(transform = new Transform { gameObject = this });
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            Engine.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            Engine.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;
        internal Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => up;
            // Setting parent here keeps localPosition, so the world position moves with the new
            // parent. Unity's parent setter keeps the world position.
            set { up?.children.Remove(this); up = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get => up == null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up == null ? value : up.rotation.Inverse() * (value - up.position);
        }

        public Quaternion rotation
        {
            get => up == null ? localRotation : up.rotation * localRotation;
            set => localRotation = up == null ? value : up.rotation.Inverse() * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Changing enabled calls no OnEnable or OnDisable here, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this, routine = routine };
            Engine.Step(c);
            return c;
        }

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null));
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal float due;
        internal int frame;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    /// <summary>The host's side of the stand-in: builds scenes through BuildScene and runs frames of 1/30 s.</summary>
    public static class Engine
    {
        public static Action<int> BuildScene;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static int scene;
        public static bool quit;
        internal static int? pending;
        internal static readonly List<(GameObject go, float due)> destroys = new List<(GameObject, float)>();
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static bool loading;
        static int frameCount;

        public static void Load(int n)
        {
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            scene = n;
            RenderSettings.skybox = null;
            RenderSettings.fog = false;
            loading = true;
            BuildScene(n);
            loading = false;
            foreach (var go in objects.Where(o => o.transform.parent == null).ToList())
                Wake(go);
            Live(); // Start too, so that the scene shows as loaded before its first frame
        }

        /// <summary>Runs a frame: Start where due, then the player's input (as Unity's event system does), then Update.</summary>
        public static void Frame(Action input = null)
        {
            frameCount++;
            // Every frame here lasts 1/30 s times timeScale, whatever Application.targetFrameRate
            // says. Unity's deltaTime follows real frame time.
            Time.deltaTime = Time.timeScale / 30f;
            Time.time += Time.deltaTime;
            var live = Live();
            if (input != null)
                Run(input);
            foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy))
                Call(b, "Update");
            foreach (var c in routines.Where(c => c.frame < frameCount && Time.time >= c.due).ToList())
                Step(c);
            foreach (var go in objects.Where(o => o.activeInHierarchy).ToList())
                if (go.GetComponent<Rigidbody>() is Rigidbody rb)
                    go.transform.position += rb.velocity * Time.deltaTime;
            foreach (var d in destroys.Where(d => Time.time >= d.due).ToList())
            {
                destroys.Remove(d);
                d.go.destroyed = true;
                Prefab(d.go);
            }
            if (pending is int next)
            {
                pending = null;
                Load(next);
            }
        }

        /// <summary>Takes an object and its children out of the scene, as a prefab that Instantiate copies.</summary>
        public static void Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (var t in go.transform.children)
                Prefab(t.gameObject);
        }

        /// <summary>Runs a script's code as Unity does: an exception is logged and play goes on.</summary>
        public static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine("Exception: " + (e.InnerException ?? e).Message); }
        }

        /// <summary>The enabled scripts of active objects, each started once before its first Update.</summary>
        static List<MonoBehaviour> Live()
        {
            var live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            return live;
        }

        static void Call(MonoBehaviour b, string method) => Run(() => b.GetType().GetMethod(method, Any)?.Invoke(b, null));

        internal static void Wake(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
                return;
            foreach (var b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (var t in go.transform.children.ToList())
                Wake(t.gameObject);
        }

        internal static void Step(Coroutine c)
        {
            routines.Remove(c);
            bool more = false;
            if (c.owner.gameObject.activeInHierarchy)
                Run(() => more = c.routine.MoveNext());
            if (!more)
                return;
            c.due = Time.time + (c.routine.Current is WaitForSeconds w ? w.seconds : 0);
            c.frame = frameCount;
            routines.Add(c);
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var go = new GameObject(original.name) { tag = original.tag, active = original.active };
            go.transform.parent = parent;
            go.transform.localPosition = original.transform.localPosition;
            go.transform.localRotation = original.transform.localRotation;
            // Components are copied by MemberwiseClone, so a copy shares its lists, arrays and
            // referenced objects with the original. Unity's Instantiate gives the copy its own
            // arrays and lists.
            foreach (var c in original.components.Skip(1))
            {
                var copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
            }
            foreach (var t in original.transform.children)
                Clone(t.gameObject, go.transform);
            return go;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.pending = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.scene };
    }
}
