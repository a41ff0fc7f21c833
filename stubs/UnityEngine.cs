// Stand-in for the Unity engine: only the members the level's scripts call, plus Engine, the host
// that runs a scene's frames. Nothing is drawn, no physics runs; sounds, animations and scene
// loads say what they do on the console.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Q = System.Numerics.Quaternion;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o)
        {
            return o != null;
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> scene = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag;
        public bool activeSelf = true;
        public Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public static GameObject Find(string name)
        {
            return scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        /// <summary>
        /// Calls the named method, private ones too, on every behaviour of this object, enabled or
        /// not; the host sends the physics' trigger messages this way.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                behaviour.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal void Call(string methodName, object value = null)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DoNotWrapExceptions);
            if (method != null)
            {
                method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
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

        public override string ToString()
        {
            return "(" + x.ToString("0.00") + ", " + y.ToString("0.00") + ", " + z.ToString("0.00") + ")";
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    /// <summary>
    /// World pose only: a child keeps its own position and rotation, it is not moved with its
    /// parent. Rotations follow Unity's: Euler angles turn about z, then x, then y.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;
        Q q = Q.Identity;
        Transform parentTransform;
        List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform = value;
                value.children.Add(this);
            }
        }

        public Quaternion rotation
        {
            get { return new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W }; }
            set { q = new Q(value.x, value.y, value.z, value.w); }
        }

        public Vector3 eulerAngles
        {
            get
            {
                float x = MathF.Asin(Math.Clamp(2 * (q.W * q.X - q.Y * q.Z), -1, 1));
                float y = MathF.Atan2(2 * (q.X * q.Z + q.W * q.Y), 1 - 2 * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z));
                return new Vector3(Degrees(x), Degrees(y), Degrees(z));
            }
            set { q = Euler(value.x, value.y, value.z); }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            q = Q.Normalize(q * Euler(xAngle, yAngle, zAngle));
        }

        /// <summary>
        /// Points the forward (+z) axis at the target, keeping y up.
        /// </summary>
        public void LookAt(Transform target)
        {
            float dx = target.position.x - position.x, dy = target.position.y - position.y, dz = target.position.z - position.z;
            float pitch = -MathF.Atan2(dy, MathF.Sqrt(dx * dx + dz * dz));
            q = Euler(pitch * 180 / MathF.PI, MathF.Atan2(dx, dz) * 180 / MathF.PI, 0);
        }

        public Transform FindChild(string name)
        {
            return children.FirstOrDefault(c => c.gameObject.name == name);
        }

        static Q Euler(float x, float y, float z)
        {
            return Q.CreateFromYawPitchRoll(y * MathF.PI / 180, x * MathF.PI / 180, z * MathF.PI / 180);
        }

        static float Degrees(float radians)
        {
            float degrees = radians * 180 / MathF.PI;
            return degrees < 0 ? degrees + 360 : degrees;
        }
    }

    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component
    {
    }

    public class AnimationState
    {
        public float speed = 1;
        public float time;
        public float length;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> clips = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get { return clips.GetValueOrDefault(name); }
        }

        /// <summary>
        /// Host side: the clips the object's Animation holds, by name and length in seconds.
        /// </summary>
        public void AddClip(string name, float length)
        {
            clips[name] = new AnimationState { length = length };
        }

        public void Play(string animation)
        {
            CrossFade(animation);
        }

        public void CrossFade(string animation)
        {
            Debug.Log("Animation " + animation + " plays at speed " + clips[animation].speed + " from " + clips[animation].time + " s");
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log("Sound " + clip.name);
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class Texture : Object
    {
    }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return MathF.Round(f);
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            return ints.GetValueOrDefault(key);
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static void DeleteAll()
        {
            ints.Clear();
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static KeyCode pressed;

        public static bool GetKeyDown(KeyCode key)
        {
            return key == pressed;
        }
    }

    public static class Application
    {
        public static int loadedLevel;

        /// <summary>
        /// Ends the current scene's objects and their coroutines; statics and PlayerPrefs stay.
        /// </summary>
        public static void LoadLevel(int index)
        {
            Debug.Log("Scene " + index + " loads");
            GameObject.scene.Clear();
            Engine.routines.Clear();
            loadedLevel = index;
        }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds the file of that name, whatever its extension, in the Resources folder beside the
        /// game; null where there is none.
        /// </summary>
        public static T Load<T>(string path) where T : Object, new()
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
            bool found = Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0;
            return found ? new T { name = path } : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The host: runs the frames of the loaded scene as the engine's player loop would.
    /// </summary>
    public static class Engine
    {
        internal static List<KeyValuePair<float, IEnumerator>> routines = new List<KeyValuePair<float, IEnumerator>>();
        static float time;

        /// <summary>
        /// One frame of the given real seconds: Start for the behaviours that have not started,
        /// then Update, for each enabled behaviour of an active object, then the coroutines whose
        /// wait has passed in scaled time. key is the key pressed in this frame.
        /// </summary>
        public static void Frame(float seconds = 0.125f, KeyCode key = KeyCode.None)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            Input.pressed = key;
            List<MonoBehaviour> behaviours = GameObject.scene.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Call("Start");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                behaviour.Call("Update");
            }
            Input.pressed = KeyCode.None;
            foreach (var routine in routines.Where(r => r.Key <= time).ToList())
            {
                routines.Remove(routine);
                Resume(routine.Value);
            }
        }

        /// <summary>
        /// Frames of the given length until that many real seconds have passed.
        /// </summary>
        public static void Run(float seconds, float frame = 0.125f)
        {
            for (float passed = 0; passed < seconds; passed += frame)
            {
                Frame(frame);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add(new KeyValuePair<float, IEnumerator>(time + (wait == null ? 0 : wait.seconds), routine));
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float value;
    }
}

namespace UnityEngine.SceneManagement
{
    // The scripts import this namespace and use nothing of it.
    class SceneManager
    {
    }
}
