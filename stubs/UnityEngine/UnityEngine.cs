// Stand-in for the Unity engine (UnityEngine), which can't be had here: a plain object model, frame loop and
// coroutine runner with the rules the scripts rely on. Engine.AddScene/Step/Reset are the stand-in's own host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Body;
            public int Frame;
            public float Until;
        }

        internal static List<GameObject> Objects = new List<GameObject>();
        static List<Routine> Routines = new List<Routine>();
        static List<Action> Answers = new List<Action>();
        static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        static List<AsyncOperation> Loads = new List<AsyncOperation>();
        static int FrameCount;
        static float Now;

        // Raised by Reset, for the stand-ins' static state.
        internal static event Action Resetting;

        public static void AddScene(string name, Action build)
        {
            Scenes[name] = build;
        }

        public static void Reset()
        {
            foreach (GameObject go in Objects.ToArray())
                Object.Destroy(go);
            Routines.Clear();
            Answers.Clear();
            Scenes.Clear();
            Loads.Clear();
            FrameCount = 0;
            Now = 0;
            Time.timeScale = 1;
            Resetting?.Invoke();
        }

        // Runs on the next frame, before its Updates.
        internal static void Later(Action answer)
        {
            Answers.Add(answer);
        }

        internal static void Load(AsyncOperation op)
        {
            Loads.Add(op);
        }

        public static void Step(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Now += Time.deltaTime;
            FrameCount++;
            Action[] answers = Answers.ToArray();
            Answers.Clear();
            foreach (Action answer in answers)
                answer();
            foreach (AsyncOperation load in Loads.ToArray())
            {
                Loads.Remove(load);
                foreach (GameObject go in Objects.Where(o => o.transform.parent == null && !o.Kept).ToArray())
                    Object.Destroy(go);
                Scenes[load.Scene]();
                load.isDone = true;
            }
            Call("Update");
            foreach (Routine r in Routines.ToArray())
            {
                if (!Routines.Contains(r) || !Runs(r.Owner) || r.Frame >= FrameCount || Now < r.Until)
                    continue;
                if (r.Body.MoveNext())
                    Wait(r);
                else
                    Routines.Remove(r);
            }
            Call("LateUpdate");
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { Owner = owner, Body = body };
            if (body.MoveNext())
            {
                Wait(r);
                Routines.Add(r);
            }
        }

        static void Wait(Routine r)
        {
            WaitForSeconds wait = r.Body.Current as WaitForSeconds;
            r.Frame = FrameCount;
            r.Until = Now + (wait == null ? 0 : wait.Seconds);
        }

        static bool Runs(MonoBehaviour mb)
        {
            return mb && mb.IsAwake && mb.gameObject.ActiveInHierarchy;
        }

        static void Call(string method)
        {
            foreach (GameObject go in Objects.ToArray())
                foreach (MonoBehaviour mb in go.Components.OfType<MonoBehaviour>().ToArray())
                    if (Runs(mb))
                        mb.Run(method);
        }
    }

    public class Object
    {
        internal bool Destroyed;

        public string name { get; set; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.Destroyed, bNull = ReferenceEquals(b, null) || b.Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public override bool Equals(object o)
        {
            return o is Object other && this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.Objects.Where(go => go.ActiveInHierarchy)
                .SelectMany(go => go.Components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        /// <summary>
        /// Takes only a GameObject here and doesn't check that it is a root, while Unity also
        /// accepts a component and keeps that component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).Kept = true;
        }

        /// <summary>
        /// Destroys at once here, while Unity waits until the current update has finished; a
        /// destroyed component also stays in its object's list here, where Unity removes it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            obj.Destroyed = true;
            if (!(obj is GameObject go))
                return;
            Engine.Objects.Remove(go);
            foreach (Component c in go.Components)
                c.Destroyed = true;
            foreach (Transform child in go.transform.Children.ToArray())
                Destroy(child.gameObject);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> Components = new List<Component>();
        internal bool Kept;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public Transform transform { get { return GetComponent<Transform>(); } }
        public bool activeSelf { get; private set; } = true;

        internal bool ActiveInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.ActiveInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            Components.Add(c);
            if (ActiveInHierarchy)
                (c as MonoBehaviour)?.Wake();
            return c;
        }

        public T GetComponent<T>() where T : Component
        {
            return Components.OfType<T>().FirstOrDefault();
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
            WakeAll();
        }

        void WakeAll()
        {
            if (!ActiveInHierarchy)
                return;
            foreach (MonoBehaviour mb in Components.OfType<MonoBehaviour>().ToArray())
                mb.Wake();
            foreach (Transform child in transform.Children.ToArray())
                child.gameObject.WakeAll();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal List<Transform> Children = new List<Transform>();

        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }

        /// <summary>
        /// Adds parent offsets only, while Unity also applies the parents' rotation and scale.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        // Keeps the world position, as Unity does.
        public void SetParent(Transform p)
        {
            Vector3 world = position;
            parent?.Children.Remove(this);
            parent = p;
            p?.Children.Add(this);
            position = world;
        }

        /// <summary>
        /// Matches direct children by exact name only, while Unity's Find also takes a
        /// slash-separated path.
        /// </summary>
        public Transform Find(string n)
        {
            return Children.FirstOrDefault(c => c.gameObject.name == n);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool IsAwake;

        /// <summary>
        /// Only Awake, Update and LateUpdate are ever run here, while Unity also calls OnEnable,
        /// Start and OnDisable.
        /// </summary>
        internal void Wake()
        {
            if (IsAwake)
                return;
            IsAwake = true;
            Run("Awake");
        }

        internal void Run(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        /// <summary>
        /// Returns nothing and starts even on an inactive object, unlike Unity, which returns a
        /// Coroutine and refuses to start one on an inactive object.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Start(this, routine);
        }
    }

    public class Camera : Component
    {
        public float orthographicSize { get; set; }
        public float aspect { get; set; }

        /// <summary>
        /// Returns the first active Camera without checking its tag, unlike Unity, which looks for
        /// the MainCamera tag.
        /// </summary>
        public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
    }

    // Plays no animation: there is no renderer here.
    public class Animator : Component
    {
        public void SetTrigger(string name)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public class WaitForSeconds
    {
        internal float Seconds;

        public WaitForSeconds(float seconds)
        {
            Seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        internal string Scene;

        public bool isDone { get; internal set; }
    }

    public static class Random
    {
        static System.Random Source = new System.Random();

        /// <summary>
        /// Never returns max, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)Source.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * Math.Clamp(t, 0, 1);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    // The device's vibration: a printed line.
    public static class Handheld
    {
        public static void Vibrate()
        {
            Console.WriteLine("Handheld.Vibrate");
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // The scene is built on a later frame, after the current scene's non-kept root objects are destroyed.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            AsyncOperation op = new AsyncOperation { Scene = sceneName };
            Engine.Load(op);
            return op;
        }
    }
}
