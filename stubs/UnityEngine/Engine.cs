// Stand-in for the Unity engine: the frame loop that drives the scripts, the host's level loading and input,
// and the small engine services the scripts call. No renderer and no window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float deltaTime = 1f / 60f;
        public static float time;
        public static Dictionary<int, Action> levels = new Dictionary<int, Action>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(GameObject, float)> destroys = new List<(GameObject, float)>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static int levelToLoad = -1;

        internal class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float time;
            public float repeatRate;
        }

        // keeps an object out of the level, to be copied by Instantiate
        public static GameObject Prefab(GameObject prefab)
        {
            objects.Remove(prefab);
            return prefab;
        }

        public static void Load(int level)
        {
            objects.Clear();
            destroys.Clear();
            invokes.Clear();
            Physics2D.Reset();
            Application.loadedLevel = level;
            levels[level]();
            foreach (GameObject obj in objects.ToArray())
            {
                Awake(obj);
            }
        }

        public static void Step()
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            Physics2D.Step(deltaTime);
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => b.started))
            {
                Call(behaviour, "Update");
            }
            foreach (Invocation invocation in invokes.Where(i => i.time <= time + deltaTime / 2).ToArray())
            {
                if (!objects.Contains(invocation.target.gameObject))
                {
                    invokes.Remove(invocation);
                    continue;
                }
                if (invocation.repeatRate > 0)
                {
                    invocation.time += invocation.repeatRate;
                }
                else
                {
                    invokes.Remove(invocation);
                }
                Call(invocation.target, invocation.method);
            }
            foreach ((GameObject, float) destroy in destroys.Where(d => d.Item2 <= time + deltaTime / 2).ToArray())
            {
                destroys.Remove(destroy);
                objects.Remove(destroy.Item1);
            }
            time += deltaTime;
            if (levelToLoad >= 0)
            {
                Load(levelToLoad);
                levelToLoad = -1;
            }
        }

        internal static IEnumerable<T> Live<T>() where T : Component
        {
            return objects.ToArray().SelectMany(o => o.components.OfType<T>());
        }

        internal static void Awake(GameObject obj)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>())
            {
                Call(behaviour, "Awake");
            }
        }

        internal static void Send(GameObject obj, string message, object argument)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>())
            {
                Call(behaviour, message, argument);
            }
        }

        // calls a message method by name, private ones too, as the engine does
        static void Call(Component target, string message, params object[] arguments)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(target, arguments);
            }
        }
    }

    public static class Application
    {
        public static int loadedLevel;

        public static void LoadLevel(int index)
        {
            Engine.levelToLoad = index;
        }
    }

    public enum KeyCode { None, A, D, Space }

    public static class Input
    {
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static int mouseButtonDown = -1;
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        /// <summary>
        /// Unity reports true only in the frame the button went down. Here it stays true for as
        /// long as mouseButtonDown holds that button.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtonDown == button;
        }
    }

    public class Sprite : Object
    {
    }

    public static class Resources
    {
        /// <summary>
        /// Unity loads an asset built from a Resources folder. This stub only checks that a .png of
        /// that path exists under Assets/Resources beside the program, then returns an empty object
        /// named with the path, or null.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            if (!File.Exists(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", path + ".png")))
            {
                return null;
            }
            return new T { name = path };
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Camera : Component
    {
        // an orthographic view of 1920 x 1080 pixels, 10 world units high
        const float pixelWidth = 1920f, pixelHeight = 1080f, pixelsPerUnit = 108f;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(pixelWidth / 2 + offset.x * pixelsPerUnit, pixelHeight / 2 + offset.y * pixelsPerUnit, offset.z);
        }
    }

    public class Animator : Component
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// Unity keeps only the parameters defined in the controller and warns on any other name.
        /// This stub stores any name, and a name never set reads as 0 or false.
        /// </summary>
        public void SetFloat(string name, float value)
        {
            parameters[name] = value;
        }

        public void SetBool(string name, bool value)
        {
            parameters[name] = value;
        }

        public float GetFloat(string name)
        {
            return parameters.TryGetValue(name, out object value) ? (float)value : 0f;
        }

        public bool GetBool(string name)
        {
            return parameters.TryGetValue(name, out object value) && (bool)value;
        }
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }
}
