// Stand-in for the game engine, which is not on these machines: only the members that src/ calls,
// plus Engine, the host's side (scene builders, the frame step, held buttons, the quit flag).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static List<GameObject> objects = new List<GameObject>();
        public static HashSet<string> held = new HashSet<string>();
        public static string scene, next;
        public static bool quit;

        public static void Load(string name)
        {
            objects.Clear();
            scene = name;
            next = null;
            scenes[name]();
        }

        /// <summary>One frame of fixed length: Start where due, then FixedUpdate, then Update.</summary>
        public static void Step()
        {
            // Every frame runs exactly one FixedUpdate before Update, whereas Unity may run zero
            // or several FixedUpdate calls per frame; Awake and OnEnable are never sent here.
            Time.time += Time.fixedDeltaTime;
            Send("FixedUpdate");
            Send("Update");
            objects.RemoveAll(o => !o);
            if (next != null)
                Load(next);
        }

        static void Send(string message)
        {
            var live = objects.Where(o => o && o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in live.Where(b => b.gameObject && b.gameObject.activeSelf))
                Call(b, message);
        }

        static void Call(object target, string method)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
        }
    }

    public class Object
    {
        public string name;
        bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Marks the object dead at once, so it tests false immediately, while Unity defers
        /// destruction until the end of the current frame.
        /// </summary>
        public static void Destroy(Object o) => o.destroyed = true;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // The copy keeps the original's name, where Unity appends "(Clone)", and no Awake is
            // called on it.
            var copy = new GameObject(original.name);
            copy.SetActive(original.activeSelf);
            copy.transform.localPosition = position;
            foreach (var c in original.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public Transform transform = new Transform();
        public List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        /// <summary>A prefab, kept only for copying, is made with inScene false.</summary>
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            if (inScene)
                Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value) => activeSelf = value;
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Transform
    {
        public Vector3 localPosition;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public static class Time
    {
        public static float time;
        public const float fixedDeltaTime = 0.02f;
        /// <summary>
        /// Fixed at the physics step here; in Unity deltaTime varies with real frame time.
        /// </summary>
        public const float deltaTime = fixedDeltaTime;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static float value => (float)rng.NextDouble();
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public static class Input
    {
        public static bool GetButton(string name) => Engine.held.Contains(name);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public class CircleCollider2D : Component
    {
        public float radius;
    }

    public static class Physics2D
    {
        public static CircleCollider2D OverlapCircle(Vector3 point, float radius)
        {
            return Engine.objects.Where(o => o && o.activeSelf).Select(o => o.GetComponent<CircleCollider2D>()).FirstOrDefault(c =>
            {
                if (c == null)
                    return false;
                float dx = c.transform.localPosition.x - point.x, dy = c.transform.localPosition.y - point.y;
                return MathF.Sqrt(dx * dx + dy * dy) < radius + c.radius;
            });
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        float playedAt = float.NegativeInfinity;

        public bool isPlaying => clip && Time.time - playedAt < clip.length;

        /// <summary>Stands in for the sound device: prints the clip's name.</summary>
        public void Play()
        {
            playedAt = Time.time;
            Console.WriteLine("♪ " + clip.name);
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string name) => Engine.next = name;
    }
}
