// Stand-in for the Unity engine (UnityEngine), the game's host, which is not available here. It
// holds only the types and members that the game's scripts and the example host use, behaving as
// Unity does as far as the scripts rely on it. Transforms are plain: each keeps its own position
// and rotation, and a parent does not carry its children. PlayerLoop.cs runs the frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object =>
            PlayerLoop.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<T>()).FirstOrDefault(c => c != null);

        /// <summary>Takes effect at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0) => PlayerLoop.destroys.Add((obj, Time.time + t));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool destroyed;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Sends OnEnable or OnDisable to the started scripts whose object this turns on or off.</summary>
        public void SetActive(bool value)
        {
            var before = Tree().Where(o => o.activeInHierarchy).ToList();
            activeSelf = value;
            foreach (var o in Tree().Where(o => before.Contains(o) != o.activeInHierarchy))
                foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => b.awoken && b.enabled))
                    PlayerLoop.Send(b, o.activeInHierarchy ? "OnEnable" : "OnDisable");
        }

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) =>
            PlayerLoop.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>Calls the named method, private ones too, after time seconds of game time.</summary>
        public void Invoke(string methodName, float time) => PlayerLoop.invokes.Add((this, methodName, Time.time + time));

        /// <summary>Runs to the first yield now; the player loop resumes it.</summary>
        public void StartCoroutine(System.Collections.IEnumerator routine) => PlayerLoop.Start(this, routine);

        public void StartCoroutine(string methodName) => StartCoroutine((System.Collections.IEnumerator)PlayerLoop.Send(this, methodName));

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        Vector3 euler;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>Each angle in 0..360, as Unity returns them.</summary>
        public Vector3 eulerAngles
        {
            get => euler;
            set => euler = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }
        public Quaternion rotation { get => Quaternion.Euler(euler.x, euler.y, euler.z); set => eulerAngles = value.eulerAngles; }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 forward
        {
            get
            {
                float pitch = euler.x * MathF.PI / 180, yaw = euler.y * MathF.PI / 180;
                return new Vector3(MathF.Cos(pitch) * MathF.Sin(yaw), -MathF.Sin(pitch), MathF.Cos(pitch) * MathF.Cos(yaw));
            }
        }

        public void Rotate(float x, float y, float z) => eulerAngles = euler + new Vector3(x, y, z);

        /// <summary>Does nothing without a target.</summary>
        public void LookAt(Transform target)
        {
            if (target != null) LookAt(target.position);
        }

        public void LookAt(Vector3 point)
        {
            var d = point - position;
            if (d.magnitude == 0) return;
            eulerAngles = new Vector3(-MathF.Asin(d.y / d.magnitude) * 180 / MathF.PI, MathF.Atan2(d.x, d.z) * 180 / MathF.PI, 0);
        }

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude == 0 ? zero : this * (1 / magnitude);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##})");
    }

    /// <summary>Kept as its Euler angles: the scripts only build rotations from angles and copy them.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        /// <summary>Game time: the frames' lengths times timeScale, summed.</summary>
        public static float time, deltaTime, timeScale = 1;
    }

    public static class Debug
    {
        internal static HashSet<string> lastFrame = new HashSet<string>(), thisFrame = new HashSet<string>();

        /// <summary>Prints to standard output. A line already printed in this frame or the last one is
        /// collapsed, as Unity's console can, so a script that logs every frame prints only changes.</summary>
        public static void Log(object message)
        {
            var line = message?.ToString();
            if (thisFrame.Add(line) && !lastFrame.Contains(line)) Console.WriteLine(line);
        }

        public static void LogError(object message) => Log("error: " + message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Debug.Log("open url: " + url);
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);

        /// <summary>Sends OnApplicationQuit to the active scripts, saves PlayerPrefs and ends the host's loop.</summary>
        public static void Quit()
        {
            foreach (var b in PlayerLoop.Active()) PlayerLoop.Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            PlayerLoop.quit = true;
        }
    }

    public enum ScreenOrientation { LandscapeLeft }
    public enum KeyCode { Escape }
    public enum AvatarIKGoal { RightHand }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    public static class Input
    {
        /// <summary>True in the frame after the host released that key.</summary>
        public static bool GetKeyUp(string name) => PlayerLoop.keysUp.Contains(name);
        public static bool GetKeyUp(KeyCode key) => GetKeyUp(key.ToString().ToLowerInvariant());
    }

    /// <summary>Kept in a plain text file, one key=value a line: the file PLAYERPREFS names, else playerprefs.txt beside the program.</summary>
    public static class PlayerPrefs
    {
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.txt");
        static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(path)
            ? File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save() => File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value));
        public static void DeleteAll() => Values.Clear();
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>Pushes a non-kinematic body away from the centre, less with distance, not at all past the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
        {
            var away = transform.position - explosionPosition;
            if (isKinematic || away.magnitude > explosionRadius) return;
            velocity += (away.magnitude == 0 ? Vector3.up : away.normalized) * (explosionForce * (1 - away.magnitude / explosionRadius) * 0.02f);
        }
    }

    public class Collider : Component { }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        /// <summary>The active colliders whose object lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            PlayerLoop.Objects.Where(o => o.activeInHierarchy && Vector3.Distance(o.transform.position, position) <= radius)
                .Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray();
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public float speed = 1;
        public float rightHandWeight;
        public Vector3 rightHandPosition;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
        public void SetIKPositionWeight(AvatarIKGoal goal, float value) => rightHandWeight = value;
        public void SetIKPosition(AvatarIKGoal goal, Vector3 goalPosition) => rightHandPosition = goalPosition;
    }

    public class MeshRenderer : Component
    {
        Material[] slots = { new Material { name = "Default-Material" } };

        public Material material { get => slots[0]; set => slots[0] = value; }

        /// <summary>A copy of the array, as Unity gives it; assign it back to change the slots.</summary>
        public Material[] materials { get => (Material[])slots.Clone(); set => slots = (Material[])value.Clone(); }
    }

    public class Material : Object
    {
        public Vector2 mainTextureOffset;
    }

    public class Sprite : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioListener : Behaviour { }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>Progress rises each frame to exactly 0.9 and waits there until allowSceneActivation.</summary>
    public class AsyncOperation
    {
        public float progress;
        public bool allowSceneActivation = true;
        public bool isDone;
        internal string scene;
    }
}
