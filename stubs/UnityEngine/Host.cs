// Stand-in for the Unity player's frame loop and its services: Time, Input, Debug, Application and
// SceneManager. Host is the stand-in's own entry for the program that plays the scenes (the example
// and the tests): register a scene, set the mouse, run one frame, list what would be drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> coroutines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
        internal static readonly List<GameObject> destroyQueue = new List<GameObject>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static bool loading;
        internal static string sceneToLoad;

        /// <summary>
        /// Registers the function that builds a scene's objects, as the scene file would hold them.
        /// </summary>
        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void SetMouse(Vector2 position, bool pressed)
        {
            Input.mousePosition = position;
            Input.pressed = pressed;
        }

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            Input.down = Input.pressed && !Input.wasPressed;
            Input.up = !Input.pressed && Input.wasPressed;
            Input.wasPressed = Input.pressed;

            var running = behaviours.ToArray();
            foreach (var behaviour in running)
            {
                if (behaviour && !behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    behaviour.Send("Start");
                }
            }

            if (EventSystem.current && EventSystem.current.gameObject.activeInHierarchy)
            {
                EventSystem.current.Process();
            }

            foreach (var behaviour in running)
            {
                if (behaviour && behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.Send("Update");
                }
            }

            foreach (var coroutine in coroutines.ToArray())
            {
                // Each coroutine is advanced once per frame whatever it yields, so waits such as
                // WaitForSeconds are not honoured as they are in Unity.
                if (!coroutine.Key || !coroutine.Key.gameObject.activeInHierarchy || !coroutine.Value.MoveNext())
                {
                    coroutines.Remove(coroutine);
                }
            }

            if (sceneToLoad != null)
            {
                LoadNow();
            }

            foreach (var gameObject in destroyQueue.ToArray())
            {
                DestroyNow(gameObject);
            }

            destroyQueue.Clear();
            behaviours.RemoveAll(behaviour => behaviour.destroyed);
        }

        /// <summary>
        /// Each active Graphic in drawing order.
        /// </summary>
        public static List<Graphic> Graphics()
        {
            var drawn = new List<Graphic>();
            foreach (var root in roots)
            {
                Collect(root, drawn);
            }

            return drawn;
        }

        /// <summary>
        /// Starts over as a new play session does: no objects, coroutines or scene to load.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in roots.ToArray())
            {
                DestroyNow(root.gameObject);
            }

            behaviours.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            sceneToLoad = null;
            Time.unscaledTime = 0f;
            SetMouse(new Vector2(0f, 0f), false);
            Input.wasPressed = false;
        }

        private static void Collect(Transform transform, List<Graphic> drawn)
        {
            if (!transform.gameObject.activeSelf)
            {
                return;
            }

            Graphic graphic = transform.GetComponent<Graphic>();
            if (graphic != null)
            {
                drawn.Add(graphic);
            }

            foreach (var child in transform.children)
            {
                Collect(child, drawn);
            }
        }

        private static void DestroyNow(GameObject gameObject)
        {
            if (gameObject.destroyed)
            {
                return;
            }

            gameObject.transform.SetParent(null, false);
            roots.Remove(gameObject.transform);
            MarkDestroyed(gameObject);
        }

        private static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(component => component.destroyed = true);
            gameObject.transform.children.ForEach(child => MarkDestroyed(child.gameObject));
        }

        private static void LoadNow()
        {
            foreach (var root in roots.ToArray())
            {
                if (!root.gameObject.keep)
                {
                    DestroyNow(root.gameObject);
                }
            }

            // An unregistered name throws here, while Unity logs an error and loads nothing.
            Action build = scenes[sceneToLoad];
            sceneToLoad = null;
            loading = true;
            build();
            loading = false;
            foreach (var root in roots.ToArray())
            {
                AwakeTree(root.gameObject);
            }
        }

        /// <summary>
        /// Awake for each script under the object that is active in the hierarchy and not yet awake.
        /// </summary>
        internal static void AwakeTree(GameObject gameObject)
        {
            if (loading || !gameObject.activeInHierarchy)
            {
                return;
            }

            foreach (var component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour behaviour && !behaviour.awoken && gameObject.activeInHierarchy)
                {
                    behaviour.awoken = true;
                    behaviour.Send("Awake");
                }
            }

            foreach (var child in gameObject.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float unscaledTime { get; internal set; }
    }

    public static class Input
    {
        internal static bool pressed;
        internal static bool wasPressed;
        internal static bool down;
        internal static bool up;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            // Only button 0 is tracked in this stub; Unity also reports the other mouse buttons.
            return button == 0 && down;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        public static string dataPath
        {
            // This stub returns the program's base directory rather than the player's data folder
            // that Unity gives.
            get { return Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory); }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// At the end of the frame, every object not kept by DontDestroyOnLoad goes and the scene is built.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Host.sceneToLoad = sceneName;
        }
    }
}
