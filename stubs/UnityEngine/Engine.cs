// A plain stand-in for the Unity engine: values, time, input, resources, levels and the player loop.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => default;

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public const float PI = (float)System.Math.PI;
        public static float Sin(float f) => (float)System.Math.Sin(f);
        public static float Abs(float f) => System.Math.Abs(f);
    }

    /// <summary>
    /// One fixed seed, so that runs repeat.
    /// </summary>
    public static class Random
    {
        static readonly System.Random source = new System.Random(1);

        public static int Range(int min, int max) => source.Next(min, max);
        public static float Range(float min, float max) => min + (float)source.NextDouble() * (max - min);
    }

    public static class Time
    {
        public static float deltaTime => 1f / 60;
        public static int frameCount { get; internal set; }
        public static float time => frameCount * deltaTime;
    }

    public enum KeyCode
    {
        None,
        Return,
        Tab,
        Space,
        Escape,
        CapsLock,
        LeftShift,
        LeftAlt,
        LeftControl,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        P,
        Semicolon,
        Slash,
        F1,
        F3,
        F5,
        F7
    }

    /// <summary>
    /// The keys that the host holds this frame and held the last.
    /// </summary>
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> last = new HashSet<KeyCode>();

        public static bool anyKey => held.Count > 0;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
    }

    public static class Resources
    {
        /// <summary>
        /// A Sprite named path where Resources/path.png lies beside the program, else null.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            var file = System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources", path + ".png");
            return System.IO.File.Exists(file) ? new Sprite { name = path } as T : null;
        }
    }

    public static class Application
    {
        internal static int? pending;

        /// <summary>
        /// At the end of the frame, clears the scene and builds that level.
        /// </summary>
        public static void LoadLevel(int index)
        {
            pending = index;
        }
    }

    /// <summary>
    /// The engine's part for the host: the level builders, the scene, and one frame at a time.
    /// </summary>
    public static class PlayerLoop
    {
        public static readonly Dictionary<int, System.Action> levels = new Dictionary<int, System.Action>();
        public static IReadOnlyList<GameObject> scene => GameObject.scene;

        public static void Load(int level)
        {
            GameObject.scene.Clear();
            levels[level]();
        }

        /// <summary>
        /// Starts each new behaviour, updates the active, enabled ones, resumes the coroutines whose
        /// wait is over and then carries out a pending LoadLevel.
        /// </summary>
        public static void Frame(IEnumerable<KeyCode> keys)
        {
            Input.last = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            Time.frameCount++;
            var live = GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (var b in live.Where(b => !b.started))
            {
                b.started = true;
                b.Call("Start");
            }
            foreach (var b in live.Where(b => b.enabled && b.gameObject.activeInHierarchy))
            {
                b.Call("Update");
            }
            foreach (var b in live.Where(b => b.gameObject.activeInHierarchy))
            {
                b.Resume();
            }
            if (Application.pending is int level)
            {
                Application.pending = null;
                Load(level);
            }
        }
    }
}
