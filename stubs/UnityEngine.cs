// Stand-in for the Unity engine (not Unity itself): the plain objects, components, maths, time,
// input and log that the scripts call, so that they build and run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        bool destroyed;

        public static void Destroy(Object obj)
        {
            // Destruction takes effect immediately here, and only the GameObject itself is marked,
            // so its components still test true. Unity instead destroys at the end of the frame,
            // together with every component.
            obj.destroyed = true;
            if (obj is GameObject go)
            {
                GameObject.all.Remove(go);
            }
        }

        // As in Unity, a missing or destroyed object tests false.
        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable runs, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Step here, unlike Unity, which runs it inside
            // AddComponent on an active object.
            T component = new T { name = name, gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => all.FirstOrDefault(go => go.activeSelf && go.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // This object first, then each parent up the hierarchy.
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        /// <summary>
        /// This is a plain field. Setting it neither makes position relative nor moves the child
        /// with its parent, unlike Unity.
        /// </summary>
        public Transform parent;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Runs at once up to the first yield; the host resumes it when its wait is over.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
            return new Coroutine(routine);
        }

        public void StopCoroutine(Coroutine coroutine) => Engine.Stop(coroutine.routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Coroutine
    {
        internal readonly IEnumerator routine;
        internal Coroutine(IEnumerator routine) => this.routine = routine;
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        static HashSet<string> lastFrame = new HashSet<string>(), thisFrame = new HashSet<string>();

        public static void Log(object message) => Write(message.ToString());
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);

        // As the console's Collapse: a message logged every frame prints once.
        static void Write(string line)
        {
            thisFrame.Add(line);
            if (!lastFrame.Contains(line))
            {
                Console.WriteLine(line);
            }
        }

        internal static void EndFrame()
        {
            (lastFrame, thisFrame) = (thisFrame, lastFrame);
            thisFrame.Clear();
        }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> pressed = new HashSet<string>();

        /// <summary>
        /// An axis or button that was never set gives 0 or false here, unlike Unity, which throws
        /// for one not defined in its input settings.
        /// </summary>
        public static float GetAxisRaw(string axis) => axes.TryGetValue(axis, out float value) ? value : 0;
        public static bool GetButtonDown(string button) => pressed.Contains(button);

        // The stand-in's own: hold an axis, or press a button for the next frame.
        public static void SetAxis(string axis, float value) => axes[axis] = value;
        public static void PressButton(string button) => pressed.Add(button);

        internal static void EndFrame() => pressed.Clear();
        internal static void Reset()
        {
            axes.Clear();
            pressed.Clear();
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Sqrt(float f) => MathF.Sqrt(f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static float Min(float a, float b) => Math.Min(a, b);
        public static int RoundToInt(float f) => (int)MathF.Round(f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 down => new Vector2(0, -1);
        public float magnitude => Mathf.Sqrt(x * x + y * y);
        public Vector2 normalized => magnitude > 0 ? this / magnitude : zero;

        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        /// <summary>
        /// The comparison is exact here, unlike Unity's Vector2 ==, which treats vectors within a
        /// tiny distance as equal.
        /// </summary>
        public static bool operator ==(Vector2 a, Vector2 b) => a.x == b.x && a.y == b.y;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);

        public override bool Equals(object obj) => obj is Vector2 v && this == v;
        public override int GetHashCode() => (x, y).GetHashCode();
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

        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

        // Heads for the target at a speed that shrinks as it nears (reaching it in about
        // smoothTime), never above maxSpeed and never past the target.
        public static Vector3 SmoothDamp(Vector3 current, Vector3 target, ref Vector3 currentVelocity, float smoothTime, float maxSpeed)
        {
            // The incoming currentVelocity is never read, and the move is a straight line at a
            // capped speed. Unity's SmoothDamp instead carries the velocity through a damped
            // spring.
            Vector3 toTarget = target - current;
            float distance = toTarget.magnitude;
            float speed = Mathf.Min(distance / Mathf.Max(smoothTime, 0.0001f), maxSpeed);
            if (distance == 0 || speed * Time.deltaTime >= distance)
            {
                currentVelocity = new Vector3(0, 0, 0);
                return target;
            }
            currentVelocity = toTarget * (speed / distance);
            return current + currentVelocity * Time.deltaTime;
        }

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }
}
