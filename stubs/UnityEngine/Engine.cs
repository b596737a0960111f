// Stand-in for the Unity engine's player loop, time, input, scenes, application, rendering
// components, gizmos and attributes: only what src/ and the example call, as
// ../shared/engine-stand-in.md describes. Engine is the host's handle: Reset and Frame. It is not Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Object> toDestroy = new List<Object>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>
        /// Forgets every object, as if the program had just started.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                o.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            components.Clear();
            toDestroy.Clear();
            invokes.Clear();
            Time.time = 0;
            Input.held.Clear();
            Input.NextFrame();
            SceneManager.active = 0;
            SceneManager.pending = -1;
            Application.hasQuit = false;
        }

        /// <summary>
        /// Runs one frame of 1/60 s.
        /// </summary>
        public static void Frame()
        {
            // Time advances by a fixed 1/60 s and FixedUpdate is sent exactly once per frame in
            // this stub; in Unity deltaTime follows the real frame time and FixedUpdate may run
            // zero or several times a frame.
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Send(b, "Start");
            }
            Broadcast("FixedUpdate");
            Physics2D.Step();
            Broadcast("Update");
            foreach (var call in invokes.Where(i => i.due <= Time.time).ToArray())
            {
                invokes.Remove(call);
                if (call.target != null && call.target.gameObject.activeSelf)
                {
                    Send(call.target, call.method);
                }
            }
            Broadcast("LateUpdate");
            Gizmos.drawn.Clear();
            Broadcast("OnDrawGizmos");
            while (toDestroy.Count > 0)
            {
                Object[] batch = toDestroy.ToArray();
                toDestroy.Clear();
                Array.ForEach(batch, Kill);
            }
            if (SceneManager.pending >= 0)
            {
                Array.ForEach(objects.ToArray(), Kill);
                SceneManager.active = SceneManager.pending;
                SceneManager.pending = -1;
                SceneManager.loader(SceneManager.active);
            }
            Input.NextFrame();
        }

        internal static T[] Live<T>() => components.Where(c => !c.destroyed && c.gameObject.activeSelf).OfType<T>().ToArray();

        static void Broadcast(string message)
        {
            // Behaviour.enabled is not checked in this stub, so a disabled script still gets
            // Update and the other messages; Unity skips them for a disabled Behaviour.
            foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => b.started))
            {
                Send(b, message);
            }
        }

        internal static void SendToObject(GameObject o, string message, object argument)
        {
            foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().Where(b => b.started).ToArray())
            {
                Send(b, message, argument);
            }
        }

        // Calls the message on the component if its class has it, whatever its access.
        internal static void Send(Component c, string message, params object[] arguments)
        {
            if (c.destroyed || !c.gameObject.activeSelf)
            {
                return;
            }
            (Type, string) key = (c.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
            {
                messages[key] = method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            }
            method?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : arguments, null);
        }

        // Destroys at once: a GameObject with its children and components, or a component alone.
        static void Kill(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                Array.ForEach(objects.Where(x => x.transform.parent == g.transform).ToArray(), Kill);
                Array.ForEach(g.components.ToArray(), Kill);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c.woken)
                {
                    Send(c, "OnDisable");
                    Send(c, "OnDestroy");
                }
                components.Remove(c);
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static float time { get; internal set; }
    }

    public enum KeyCode { A, D, Q, R, S, W, Space, Escape, LeftControl, UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0, Mouse1 }

    public static class Input
    {
        /// <summary>
        /// The keys the host holds down this frame.
        /// </summary>
        public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> before = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);

        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        /// <summary>
        /// Only "Jump", on Space, is known in this stub and any other name gives false, whereas
        /// Unity looks each button name up in the Input Manager.
        /// </summary>
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && GetKeyDown(KeyCode.Space);

        internal static void NextFrame()
        {
            before.Clear();
            before.UnionWith(held);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>
        /// Set by Quit; the host stops on it.
        /// </summary>
        public static bool hasQuit;

        public static int loadedLevel => SceneManager.active;

        public static void LoadLevel(int index) => SceneManager.LoadScene(index);

        public static void Quit() => hasQuit = true;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color red => new Color(1, 0, 0);
        public static Color black => new Color(0, 0, 0);
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public bool flipX;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The screen is 800 x 600 pixels; its height spans twice orthographicSize.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            // The screen is fixed at 800 by 600 and the camera's rotation is ignored in this stub;
            // Unity uses the real screen size and the camera's full transform.
            float unitsPerPixel = 2 * orthographicSize / 600;
            return new Vector3(c.x + (p.x - 400) * unitsPerPixel, c.y + (p.y - 300) * unitsPerPixel, c.z + p.z);
        }
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// The cubes drawn in the last frame, for the host.
        /// </summary>
        public static readonly List<(Color color, Vector3 center, Vector3 size)> drawn = new List<(Color, Vector3, Vector3)>();

        public static void DrawWireCube(Vector3 center, Vector3 size) => drawn.Add((color, center, size));
    }

    public class SerializeField : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
        public int order;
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
        /// <summary>
        /// The host's loader: builds the scene of that index after every object is destroyed.
        /// </summary>
        public static Action<int> loader;
        internal static int active, pending = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = active };

        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;
    }
}
