// Plain stand-in of the Unity engine (not the engine): Engine is not Unity API; it plays the
// engine's part for the host example and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    /// <summary>
    /// Plays the engine's part: keeps the live GameObjects and components, runs frames (Start,
    /// Update, coroutines, OnPostRender of the main camera's GameObject, OnGUI as Repaint, then
    /// the frame's Destroy calls), takes the input the host sets and records what a frame drew.
    /// Message methods are found by name on the script's class, private or public.
    /// </summary>
    public static class Engine
    {
        internal const int DefaultScreenWidth = 800;
        internal const int DefaultScreenHeight = 480;

        static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<Component> components = new List<Component>();
        static readonly List<Component> toStart = new List<Component>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frameCount;

        internal static Vector3 mousePosition;
        internal static bool mouseDown;
        internal static bool mouseDownBefore;
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        internal static Touch[] touches = new Touch[0];

        /// <summary>GL quads the last frame drew, in screen pixels (origin bottom left).</summary>
        public static List<DrawnQuad> Quads { get; } = new List<DrawnQuad>();

        /// <summary>GUI labels the last frame drew, in GUI pixels (origin top left).</summary>
        public static List<DrawnLabel> Labels { get; } = new List<DrawnLabel>();

        /// <summary>The level asked for by Application.LoadLevel, null before.</summary>
        public static string LoadedLevel { get; internal set; }

        public static bool QuitRequested { get; internal set; }

        /// <summary>File names asked for through Application.CaptureScreenshot.</summary>
        public static List<string> Screenshots { get; } = new List<string>();

        /// <summary>Every Debug.Log / Debug.LogError line (also written to standard error).</summary>
        public static List<string> Log { get; } = new List<string>();

        /// <summary>The folder Resources.Load reads.</summary>
        public static string ResourcesFolder { get; set; } = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>
        /// Forgets every GameObject and component, coroutines, input, screen size, the loaded
        /// level, quit and screenshot requests, the log, the frame record, Time, loaded assets and
        /// the random sequence. PlayerPrefs stays in its file and is read again on next use.
        /// </summary>
        public static void Reset()
        {
            gameObjects.ForEach(g => g.destroyed = true);
            components.ForEach(c => c.destroyed = true);
            gameObjects.Clear();
            components.Clear();
            toStart.Clear();
            coroutines.Clear();
            toDestroy.Clear();
            frameCount = 0;
            mousePosition = Vector3.zero;
            mouseDown = false;
            mouseDownBefore = false;
            keys = new HashSet<KeyCode>();
            keysBefore = new HashSet<KeyCode>();
            touches = new Touch[0];
            Screen.width = DefaultScreenWidth;
            Screen.height = DefaultScreenHeight;
            Time.deltaTime = 0;
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            LoadedLevel = null;
            QuitRequested = false;
            Screenshots.Clear();
            Log.Clear();
            Quads.Clear();
            Labels.Clear();
            Event.current = null;
            GL.Reset();
            GUI.Reset();
            Resources.Reset();
            Random.Reset();
            PlayerPrefs.Reset();
        }

        /// <summary>Screen size in pixels.</summary>
        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Mouse position in screen pixels (origin bottom left) and the left button.</summary>
        public static void SetMouse(float x, float y, bool leftDown)
        {
            mousePosition = new Vector3(x, y, 0);
            mouseDown = leftDown;
        }

        /// <summary>Holds a key down or lets it go.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keys.Add(key);
            }
            else
            {
                keys.Remove(key);
            }
        }

        /// <summary>The touches of the next frames, until set again.</summary>
        public static void SetTouches(params Touch[] touches)
        {
            Engine.touches = touches ?? new Touch[0];
        }

        /// <summary>
        /// One frame: Time advances by deltaTime; Start of components not started yet; Update of
        /// every enabled component; coroutines step; OnPostRender of the components on the main
        /// camera's GameObject; OnGUI as the Repaint event; then the objects passed to Destroy go.
        /// Quads and Labels hold what this frame drew.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.realtimeSinceStartup += deltaTime;
            Quads.Clear();
            Labels.Clear();
            GL.Reset();

            foreach (Component c in toStart.ToArray())
            {
                if (IsEnabled(c))
                {
                    toStart.Remove(c);
                    object result = Send(c, "Start");
                    if (result is IEnumerator routine)
                    {
                        StartCoroutine(c, routine);
                    }
                }
            }

            foreach (Component c in components.ToArray())
            {
                if (IsEnabled(c) && !toStart.Contains(c))
                {
                    Send(c, "Update");
                }
            }

            foreach (Coroutine routine in coroutines.ToArray())
            {
                if (frameCount >= routine.resumeFrame && Time.time >= routine.resumeAt)
                {
                    Step(routine);
                }
            }

            Camera camera = Camera.main;
            if (camera != null)
            {
                foreach (Component c in camera.gameObject.components.ToArray())
                {
                    if (IsEnabled(c))
                    {
                        Send(c, "OnPostRender");
                    }
                }
            }

            Event.current = new Event { type = EventType.Repaint };
            GUILayout.nextY = 0;
            foreach (Component c in components.ToArray())
            {
                if (IsEnabled(c))
                {
                    Send(c, "OnGUI");
                }
            }

            foreach (Object o in toDestroy.ToArray())
            {
                Remove(o);
            }
            toDestroy.Clear();

            mouseDownBefore = mouseDown;
            keysBefore = new HashSet<KeyCode>(keys);
        }

        internal static void Register(GameObject gameObject)
        {
            gameObjects.Add(gameObject);
        }

        static List<Component> loading;

        /// <summary>
        /// Loads a scene as the engine does: the objects that build makes get their fields set
        /// there, and only then do their Awake calls run, in the order they were added.
        /// </summary>
        public static void LoadScene(Action build)
        {
            loading = new List<Component>();
            build();
            List<Component> added = loading;
            loading = null;
            added.ForEach(c => Send(c, "Awake"));
        }

        /// <summary>
        /// A component just attached: it runs Awake now (at the end of LoadScene while a scene
        /// loads) and waits for its Start.
        /// </summary>
        internal static void Added(Component component)
        {
            components.Add(component);
            toStart.Add(component);
            if (loading != null)
            {
                loading.Add(component);
                return;
            }
            Send(component, "Awake");
        }

        internal static void MarkDestroyed(Object obj)
        {
            toDestroy.Add(obj);
        }

        internal static GameObject Find(string name)
        {
            foreach (GameObject g in gameObjects)
            {
                if (g.name == name)
                {
                    return g;
                }
            }
            return null;
        }

        internal static Object FindObjectOfType(Type type)
        {
            foreach (Component c in components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal static void WriteLog(string line)
        {
            Log.Add(line);
            Console.Error.WriteLine(line);
        }

        static bool IsEnabled(Component c)
        {
            return !(c is Behaviour b) || b.enabled;
        }

        /// <summary>
        /// Calls the parameterless method of that name declared on the script's class or a base of
        /// it below MonoBehaviour; returns its result (null when it has none).
        /// </summary>
        static object Send(Component c, string message)
        {
            Type type = c.GetType();
            MethodInfo method;
            if (!messages.TryGetValue((type, message), out method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                if (!typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    method = null;
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(c, null);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static void StartCoroutine(Component owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Step(coroutine);
        }

        /// <summary>
        /// Runs the coroutine to its next yield; the next step comes in a later frame, and after a
        /// WaitForSeconds not before its seconds have passed.
        /// </summary>
        static void Step(Coroutine coroutine)
        {
            if (!coroutine.routine.MoveNext())
            {
                coroutines.Remove(coroutine);
                return;
            }
            WaitForSeconds wait = coroutine.routine.Current as WaitForSeconds;
            coroutine.resumeFrame = frameCount + 1;
            coroutine.resumeAt = wait == null ? 0 : Time.time + wait.seconds;
        }

        /// <summary>
        /// Takes a GameObject (with the GameObjects parented under it) or a component out of the
        /// scene, with their coroutines.
        /// </summary>
        static void Remove(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                if (!gameObjects.Remove(gameObject))
                {
                    return;
                }
                foreach (Component c in gameObject.components.ToArray())
                {
                    Remove(c);
                }
                foreach (GameObject child in gameObjects.ToArray())
                {
                    if (child.transform.parent == gameObject.transform)
                    {
                        Remove(child);
                    }
                }
                gameObject.destroyed = true;
            }
            else if (obj is Component component && component.gameObject != null)
            {
                component.gameObject.components.Remove(component);
                components.Remove(component);
                toStart.Remove(component);
                coroutines.RemoveAll(r => r.owner == component);
                component.destroyed = true;
            }
        }

        sealed class Coroutine
        {
            public Component owner;
            public IEnumerator routine;
            public int resumeFrame;
            public float resumeAt;
        }
    }

    /// <summary>
    /// A GL quad of the frame record: its texture's name, the box around it in screen pixels
    /// (origin bottom left) and its colour.
    /// </summary>
    public class DrawnQuad
    {
        public string Texture;
        public Rect Rect;
        public Color Color;
    }

    /// <summary>
    /// A GUI label of the frame record: its text and rectangle in GUI pixels (origin top left).
    /// </summary>
    public class DrawnLabel
    {
        public string Text;
        public Rect Rect;
    }
}
