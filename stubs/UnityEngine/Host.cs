// The stand-in's own: what the Unity player does around the scripts. It loads the scene that a
// host program built, runs frames of a fixed step, delivers taps, keys, pause and quit, and
// reports exceptions as Unity does. Nothing in the game calls it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        public const float Step = 1 / 32f;
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        private static readonly List<KeyValuePair<Object, float>> Doomed = new List<KeyValuePair<Object, float>>();
        private static bool _loaded;

        public static bool Quitted { get; private set; }

        /// <summary>
        /// The editor's OnValidate on every object, then Awake on each active one.
        /// </summary>
        public static void Load()
        {
            foreach (var behaviour in Behaviours(false))
            {
                Run(behaviour, "OnValidate");
            }
            _loaded = true;
            foreach (var root in Roots.ToList())
            {
                Awaken(root);
            }
        }

        /// <summary>
        /// Start on new behaviours, then Update, coroutines and due destructions.
        /// </summary>
        public static void Frame()
        {
            // A frame only starts behaviours, updates them, resumes due coroutines and destroys
            // due objects. Unity's player loop also sends FixedUpdate and LateUpdate, which this
            // stub never sends.
            Time.frameCount++;
            Time.time += Step;
            foreach (var behaviour in Behaviours(true).Where(i => !i.Started))
            {
                if (IsRunning(behaviour))
                {
                    behaviour.Started = true;
                    Run(behaviour, "Start");
                }
            }
            foreach (var behaviour in Behaviours(true).Where(i => i.Started))
            {
                if (IsRunning(behaviour))
                {
                    Run(behaviour, "Update");
                }
            }
            foreach (var behaviour in Behaviours(true))
            {
                foreach (var coroutine in behaviour.Coroutines.Where(i => i.Value <= Time.time).ToList())
                {
                    behaviour.Coroutines.Remove(coroutine);
                    // A due coroutine is removed first, so it is dropped for good if its behaviour
                    // is disabled or destroyed. Unity keeps running a disabled behaviour's
                    // coroutines and stops them only when the object is deactivated or destroyed.
                    if (IsRunning(behaviour))
                    {
                        Run(() => behaviour.Resume(coroutine.Key));
                    }
                }
            }
            foreach (var doomed in Doomed.Where(i => i.Value <= Time.time).ToList())
            {
                Doomed.Remove(doomed);
                Remove(doomed.Key);
            }
        }

        /// <summary>
        /// NGUI's click: OnClick on the object's behaviours, with the mouse over the object.
        /// </summary>
        public static void Click(GameObject target)
        {
            // The object's world position becomes the mouse position. In Unity, mousePosition is
            // in screen pixels.
            Input.mousePosition = target.transform.position;
            Run(() => target.SendMessage("OnClick"));
        }

        /// <summary>
        /// Holds the key down for one frame.
        /// </summary>
        public static void Press(KeyCode key)
        {
            Input.Pressed = key;
            Frame();
            Input.Pressed = KeyCode.None;
        }

        public static void Pause(bool pause)
        {
            foreach (var behaviour in Behaviours(true))
            {
                Run(behaviour, "OnApplicationPause", pause);
            }
        }

        public static void Quit()
        {
            if (Quitted)
            {
                return;
            }
            // This only marks the quit and sends OnApplicationQuit, so later frames still run. A
            // built Unity player stops instead.
            Quitted = true;
            foreach (var behaviour in Behaviours(true))
            {
                Run(behaviour, "OnApplicationQuit");
            }
        }

        /// <summary>
        /// Unloads the scene, so that another can be built.
        /// </summary>
        public static void Reset()
        {
            foreach (var root in Roots.ToList())
            {
                Remove(root);
            }
            Doomed.Clear();
            Resources.Prefabs.Clear();
            Application.Clear();
            _loaded = false;
            Quitted = false;
        }

        /// <summary>
        /// Every active object under the scene's roots, each with its path from the root.
        /// </summary>
        public static IEnumerable<KeyValuePair<string, GameObject>> Objects()
        {
            return Roots.ToList().SelectMany(i => Walk(i, i.name, true));
        }

        internal static void Awaken(GameObject gameObject)
        {
            if (!_loaded || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in Walk(gameObject, null, true).SelectMany(i => i.Value.GetComponents<MonoBehaviour>()).Where(i => !i.Awoken).ToList())
            {
                behaviour.Awoken = true;
                Run(behaviour, "Awake");
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            Doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void Report(Exception exception)
        {
            var message = string.Format("{0}: {1}", exception.GetType().Name, exception.Message);
            Console.WriteLine("exception: " + message);
            try
            {
                Application.Log(message, exception.StackTrace, LogType.Exception);
            }
            catch (Exception)
            {
            }
        }

        private static IEnumerable<KeyValuePair<string, GameObject>> Walk(GameObject gameObject, string path, bool active)
        {
            if (active && !gameObject.activeSelf)
            {
                yield break;
            }
            yield return new KeyValuePair<string, GameObject>(path, gameObject);
            var names = gameObject.transform.Children.Select(i => i.name).ToList();
            var index = 0;
            foreach (Transform child in gameObject.transform)
            {
                var name = child.name;
                if (names.Count(i => i == name) > 1)
                {
                    name += "[" + names.Take(index).Count(i => i == name) + "]";
                }
                index++;
                foreach (var item in Walk(child.gameObject, path + "/" + name, active))
                {
                    yield return item;
                }
            }
        }

        private static List<MonoBehaviour> Behaviours(bool active)
        {
            return Roots.ToList().SelectMany(i => Walk(i, null, active)).SelectMany(i => i.Value.GetComponents<MonoBehaviour>()).ToList();
        }

        private static bool IsRunning(MonoBehaviour behaviour)
        {
            return !behaviour.Destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        private static void Run(MonoBehaviour behaviour, string message, object value = null)
        {
            Run(() => behaviour.Call(message, value));
        }

        private static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                Report(exception);
            }
        }

        private static void Remove(Object obj)
        {
            var component = obj as Component;
            var gameObject = obj as GameObject;
            if (obj.Destroyed)
            {
                return;
            }
            obj.Destroyed = true;
            if (component != null)
            {
                component.gameObject.Components.Remove(component);
                if (component is MonoBehaviour && ((MonoBehaviour)component).Awoken)
                {
                    // Only OnDestroy is sent here. Unity first sends OnDisable to a behaviour that
                    // is enabled on an active object.
                    Run((MonoBehaviour)component, "OnDestroy");
                }
                return;
            }
            foreach (Transform child in gameObject.transform)
            {
                Remove(child.gameObject);
            }
            foreach (var behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                Remove(behaviour);
            }
            gameObject.transform.parent = null;
            Roots.Remove(gameObject);
        }
    }
}
