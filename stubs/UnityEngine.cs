// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which cannot run here: only the
// members that src/, the example and the tests call. Engine is the host's side of it: it runs the
// frames at a fixed step and the timers on scaled time, and empties the scene. It simulates no
// physics: the host reports a contact through GameObject.SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static double now;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();

        class Timer
        {
            public double due;
            public float every;
            public Action fire;
        }

        public static IReadOnlyList<GameObject> Objects => objects;

        // An empty scene: no objects, timers or input, time 0, timeScale 1.
        public static void Reset()
        {
            objects.Clear();
            timers.Clear();
            now = 0;
            Time.timeScale = 1;
            Input.Clear();
            ETCInput.Clear();
        }

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
            {
                Frame();
            }
        }

        // One frame: Start where it is due, FixedUpdate, Update, LateUpdate, then scaled time
        // moves on and the timers that are due fire.
        public static void Frame()
        {
            foreach (var behaviour in Behaviours().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (var message in new[] { "FixedUpdate", "Update", "LateUpdate" })
            {
                foreach (var behaviour in Behaviours())
                {
                    Call(behaviour, message);
                }
            }
            now += Step * Time.timeScale;
            foreach (var timer in timers.Where(t => t.due <= now + 1e-6).OrderBy(t => t.due).ToList())
            {
                if (timer.every > 0)
                {
                    timer.due += timer.every;
                }
                else
                {
                    timers.Remove(timer);
                }
                timer.fire();
            }
            Input.EndFrame();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Add(GameObject gameObject) => objects.Add(gameObject);

        internal static void Schedule(float delay, float every, Action fire)
        {
            timers.Add(new Timer { due = now + delay, every = every, fire = fire });
        }

        // Runs the coroutine to its next yield; a WaitForSeconds resumes it that much later.
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                Schedule((routine.Current as WaitForSeconds)?.seconds ?? 0, 0, () => Resume(routine));
            }
        }

        // Messages go to methods found by name, private ones too, as the engine finds them.
        internal static void Call(object target, string name, params object[] args)
        {
            var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// This is fixed at 0.02 s whatever timeScale is, so it stays 0.02 even when timeScale is
        /// 0; Unity's Time.deltaTime is scaled and becomes 0 then.
        /// </summary>
        public static float deltaTime => Engine.Step;
        public static float time => (float)Engine.now;
    }

    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>();
        static readonly HashSet<string> down = new HashSet<string>();

        public static bool GetKey(string name) => held.Contains(name);
        public static bool GetKeyDown(string name) => down.Contains(name);

        // The host's side: a pressed key is held until it is released, and down in its first frame.
        public static void Press(string name)
        {
            if (held.Add(name))
            {
                down.Add(name);
            }
        }

        public static void Release(string name) => held.Remove(name);
        internal static void EndFrame() => down.Clear();

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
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

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public void Set(float newX, float newY, float newZ) => this = new Vector3(newX, newY, newZ);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var r = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(v.x, v.y, v.z), new System.Numerics.Quaternion(q.x, q.y, q.z, q.w));
            return new Vector3(r.X, r.Y, r.Z);
        }
    }

    public class Object
    {
        // A copy of the GameObject with copies of its components, placed there; it takes part in the
        // frames like any other.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (var component in original.components)
            {
                // Components are shallow copies here, so reference members such as an Animator's
                // parameter table are shared with the original; Unity's Instantiate remaps
                // references inside the copied object to the copy.
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour)
                {
                    behaviour.started = false;
                }
                copy.Attach(clone);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            Engine.Add(this);
        }

        public bool activeSelf => active;
        /// <summary>
        /// This stub has no parent objects, so this is just activeSelf; in Unity it is false
        /// whenever any parent is inactive.
        /// </summary>
        public bool activeInHierarchy => active;
        /// <summary>
        /// No OnEnable or OnDisable is sent here, unlike Unity's SetActive.
        /// </summary>
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        // Awake runs as soon as a script is added.
        internal void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour)
            {
                Engine.Call(component, "Awake");
            }
        }

        // Calls the method of that name on each script of this object.
        public void SendMessage(string methodName, object value)
        {
            // A message that no script handles is silently ignored here; Unity's SendMessage by
            // default logs an error when it finds no receiver.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.Call(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.Schedule(time, 0, () => Engine.Call(this, methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(time, repeatRate, () => Engine.Call(this, methodName));
        }

        /// <summary>
        /// The coroutine is not tied to this script and keeps resuming after its object is
        /// deactivated; Unity stops a coroutine when its object is deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class Transform
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
    }

    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;
        public void AddForce(Vector3 force) => velocity = velocity + force * (Engine.Step / mass);
    }

    public class Animator : Component
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public string state { get; private set; }
        public void Play(string stateName) => state = stateName;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var value) ? (float)value : 0;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var value) && (bool)value;
    }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true once Play is called, since there is no clip to finish; in Unity it
        /// turns false when playback ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(GameObject gameObject) => this.gameObject = gameObject;
        public GameObject gameObject { get; }
    }

    public class AnimationClip : Object
    {
        public float length;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        float fill = 1;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0, 1);
        }
    }

    public class Slider : Component
    {
    }
}
