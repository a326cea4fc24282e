// Stand-in for the Unity engine's frame loop (UnityEngine): Engine is not Unity's; it is what runs
// the scene here, one Step a frame, and loads the levels that the start registers. Time,
// Application, Input and Resources are the members of Unity's classes that the game calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Every frame is this long, so a run repeats exactly.</summary>
        public const float FrameTime = 1f / 64;

        /// <summary>The level builders by name: each makes a level's objects, as its scene would.</summary>
        public static readonly Dictionary<string, Action> Levels = new Dictionary<string, Action>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static int frame;
        internal static string levelToLoad;

        private static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        private static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        private static List<GameObject> pressed = new List<GameObject>();
        private static bool loading;

        public static IReadOnlyList<GameObject> Objects { get { return objects; } }

        /// <summary>Empties the scene, levels, time, input and random numbers.</summary>
        public static void Reset()
        {
            objects.ForEach(Object.Destroy);
            objects.Clear();
            coroutines.Clear();
            Levels.Clear();
            levelToLoad = null;
            Application.loadedLevelName = null;
            Time.time = Time.realtimeSinceStartup = 0;
            Input.mousePosition = Vector3.zero;
            Input.mouseHeld = Input.wasHeld = false;
            pressed.Clear();
            Random.generator = new System.Random(0);
        }

        /// <summary>One frame: Start, physics, mouse messages, Update, coroutines, then the destroyed
        /// objects go and a level asked for loads.</summary>
        public static void Step()
        {
            frame++;
            Time.deltaTime = FrameTime;
            Time.time += FrameTime;
            Time.realtimeSinceStartup += FrameTime;
            List<MonoBehaviour> behaviours = Behaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Runs(behaviour))
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            Physics2D.Simulate();
            SendMouseMessages();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Runs(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                coroutine.Resume();
            }
            coroutines.RemoveAll(coroutine => coroutine.finished);
            Purge();
            if (levelToLoad != null)
            {
                Load(levelToLoad);
            }
            Input.wasHeld = Input.mouseHeld;
        }

        /// <summary>Runs frames for the given number of seconds.</summary>
        public static void Run(float seconds)
        {
            for (float time = 0; time < seconds; time += FrameTime)
            {
                Step();
            }
        }

        internal static void Activate(GameObject gameObject, bool active)
        {
            foreach (MonoBehaviour behaviour in gameObject.Behaviours())
            {
                if (active)
                {
                    Wake(behaviour);
                }
                else if (behaviour.awake && behaviour.enabled)
                {
                    Send(behaviour, "OnDisable");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject, active);
                }
            }
        }

        /// <summary>Awake once, then OnEnable; while a level is built, both wait for its end.</summary>
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awake)
            {
                if (loading)
                {
                    pending.Add(behaviour);
                    return;
                }
                behaviour.awake = true;
                Send(behaviour, "Awake");
            }
            if (behaviour.enabled && behaviour)
            {
                Send(behaviour, "OnEnable");
            }
        }

        internal static void Send(MonoBehaviour target, string methodName, object argument = null)
        {
            MethodInfo method = FindMethod(target.GetType(), methodName);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException exception)
            {
                ExceptionDispatchInfo.Capture(exception.InnerException).Throw();
            }
        }

        /// <summary>The most derived method of that name, private ones of base classes too.</summary>
        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            Tuple<Type, string> key = Tuple.Create(type, methodName);
            MethodInfo found;
            if (methods.TryGetValue(key, out found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type declaring = type; found == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
            {
                found = Array.Find(declaring.GetMethods(flags), method => method.Name == methodName && !method.IsAbstract && method.GetParameters().Length <= 1);
            }
            methods[key] = found;
            return found;
        }

        internal static bool Runs(MonoBehaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            objects.ForEach(gameObject => behaviours.AddRange(gameObject.Behaviours()));
            return behaviours;
        }

        /// <summary>OnMouseDown to every object whose collider holds the mouse's world point; then
        /// OnMouseDrag to them while the button is held, and OnMouseUp when it is let go.</summary>
        private static void SendMouseMessages()
        {
            string message = "OnMouseDrag";
            if (Input.GetMouseButtonDown(0))
            {
                Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                pressed = objects.FindAll(gameObject => HoldsPoint(gameObject, point));
                message = "OnMouseDown";
            }
            else if (!Input.mouseHeld)
            {
                message = "OnMouseUp";
            }
            foreach (GameObject gameObject in pressed)
            {
                gameObject.SendMessage(message, null);
            }
            if (!Input.mouseHeld)
            {
                pressed.Clear();
            }
        }

        private static bool HoldsPoint(GameObject gameObject, Vector2 point)
        {
            Collider2D collider = gameObject.GetComponent<Collider2D>();
            SphereCollider sphere = gameObject.GetComponent<SphereCollider>();
            return (collider != null && collider.OverlapPoint(point)) || (sphere != null && sphere.Holds(point));
        }

        private static void Purge()
        {
            foreach (GameObject gameObject in objects)
            {
                gameObject.components.RemoveAll(component => component.destroyed);
                gameObject.transform.children.RemoveAll(child => child.destroyed);
            }
            objects.RemoveAll(gameObject => gameObject.destroyed);
        }

        /// <summary>Every object not kept by DontDestroyOnLoad goes, then the level's builder runs and
        /// its objects wake.</summary>
        private static void Load(string levelName)
        {
            levelToLoad = null;
            foreach (GameObject gameObject in objects.ToArray())
            {
                Transform root = gameObject.transform;
                while (root.parent != null)
                {
                    root = root.parent;
                }
                if (!root.gameObject.keptOnLoad)
                {
                    Object.Destroy(gameObject);
                }
            }
            Purge();
            coroutines.RemoveAll(coroutine => !coroutine.owner);
            Application.loadedLevelName = levelName;
            loading = true;
            try
            {
                Levels[levelName]();
            }
            finally
            {
                loading = false;
            }
            foreach (MonoBehaviour behaviour in pending.ToArray())
            {
                if (!behaviour.awake && behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
            pending.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime = Engine.FrameTime;
        public static float time;
        public static float realtimeSinceStartup;
    }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }

        public static string loadedLevelName { get; internal set; }

        /// <summary>The level loads at the end of this frame.</summary>
        public static void LoadLevel(string name)
        {
            Engine.levelToLoad = name;
        }
    }

    /// <summary>The start or a test sets the mouse: its screen position and whether the left button
    /// is held.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        internal static bool wasHeld;

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseHeld && !wasHeld;
        }
    }

    public static class Resources
    {
        /// <summary>The folder the start names; a file path.* in it loads as an AudioClip.</summary>
        public static string Folder = "Resources";

        public static T Load<T>(string path) where T : Object
        {
            string directory = Path.Combine(Folder, Path.GetDirectoryName(path));
            string fileName = Path.GetFileName(path);
            if (typeof(T) != typeof(AudioClip) || !Directory.Exists(directory) || Directory.GetFiles(directory, fileName + ".*").Length == 0)
            {
                return null;
            }
            AudioClip clip = new AudioClip();
            clip.name = fileName;
            return clip as T;
        }

        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
