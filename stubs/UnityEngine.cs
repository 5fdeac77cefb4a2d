// Stand-in for the Unity engine API: only what src/ calls, plus the smallest player loop that lets
// example/ build a scene and run its frames. There is no rendering, physics, sound or screen.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // False for null and for a destroyed object.
        public static implicit operator bool(Object obj) => !ReferenceEquals(obj, null) && !obj.destroyed;

        // Copies a GameObject with its components, their field values and its children, into the scene.
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject clone = (original as GameObject).Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            PlayerLoop.Add(clone);
            return clone as T;
        }

        public static void Destroy(Object obj) => PlayerLoop.Remove(obj as GameObject);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        // Self, then descendants: only those active in the hierarchy, unless includeInactive.
        public T GetComponentInChildren<T>(bool includeInactive = false) where T : Component =>
            Tree().Where(obj => includeInactive || obj.activeInHierarchy).Select(obj => obj.GetComponent<T>()).FirstOrDefault(component => component != null);

        // Self, then ancestors.
        public T GetComponentInParent<T>() where T : Component =>
            GetComponent<T>() ?? transform.parent?.gameObject.GetComponentInParent<T>();

        // Calls the named method, public or not, on each behaviour of this object.
        public void SendMessage(string methodName, object value) => PlayerLoop.Call(this, methodName, value);

        // An active object of the scene by name, or by a path such as "Parent/Child".
        public static GameObject Find(string name) =>
            PlayerLoop.Objects.FirstOrDefault(obj => obj.activeInHierarchy && (obj.Path() == name || obj.Path().EndsWith("/" + name)));

        string Path() => transform.parent == null ? name : transform.parent.gameObject.Path() + "/" + name;

        internal List<GameObject> Tree()
        {
            List<GameObject> tree = new List<GameObject> { this };
            foreach (Transform child in transform.children)
                tree.AddRange(child.gameObject.Tree());
            return tree;
        }

        internal GameObject Clone(Transform parent)
        {
            GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
            clone.transform.position = transform.position;
            clone.transform.rotation = transform.rotation;
            clone.transform.parent = parent;
            foreach (Component component in components)
                clone.components.Add(component.CopyTo(clone));
            foreach (Transform child in transform.children)
                child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : Component => gameObject.GetComponentInParent<T>();

        internal Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => System.Console.WriteLine(message);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 forward => rotation * Vector3.forward;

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
    }

    public class Camera : Behaviour
    {
        // There is no screen: pixelRect scales rect to this fixed size.
        const float ScreenWidth = 1920f, ScreenHeight = 1080f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public Rect pixelRect => new Rect(rect.x * ScreenWidth, rect.y * ScreenHeight, rect.width * ScreenWidth, rect.height * ScreenHeight);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Collider : Component
    {
    }

    // There is no sound device: Play does nothing.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;

        public void Play()
        {
        }
    }

    public class AudioClip : Object
    {
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class GUIUtility
    {
        // There is no GUI scaling: the point as given.
        public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) => screenPoint;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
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

        public static Vector3 forward => new Vector3(0f, 0f, 1f);
        public static Vector3 up => new Vector3(0f, 1f, 0f);

        public Vector3 normalized => this * (1f / (float)System.Math.Sqrt(x * x + y * y + z * z));

        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        internal static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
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

        public static Quaternion identity => new Quaternion(0f, 0f, 0f, 1f);

        // A turn of angle degrees about axis.
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            Vector3 a = axis.normalized;
            double half = angle * System.Math.PI / 360.0;
            float s = (float)System.Math.Sin(half);
            return new Quaternion(a.x * s, a.y * s, a.z * s, (float)System.Math.Cos(half));
        }

        // Rotates v: v + 2w(u x v) + 2u x (u x v), u being (x, y, z).
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new Vector3(q.x, q.y, q.z);
            Vector3 t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }
    }

    public struct Rect
    {
        public float x, y, width, height;

        public Rect(float x, float y, float width, float height)
        {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
        }

        public Vector2 position => new Vector2(x, y);
    }

    // The engine's player loop, as small as it can be: the loaded scene, and Awake, Start and Update
    // called by name as the engine does. A prefab is an object that was not loaded.
    public static class PlayerLoop
    {
        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        internal static IEnumerable<GameObject> Objects => scene;

        // Makes these objects and their children the scene, then calls Awake on every behaviour.
        public static void Load(params GameObject[] roots)
        {
            scene.Clear();
            started.Clear();
            foreach (GameObject root in roots)
                scene.AddRange(root.Tree());
            foreach (GameObject obj in scene.ToList())
                Call(obj, "Awake");
        }

        // One frame: Start on behaviours not yet started, then Update on the enabled behaviours of
        // active objects.
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            List<MonoBehaviour> live = scene.SelectMany(obj => obj.components).OfType<MonoBehaviour>().Where(Live).ToList();
            foreach (MonoBehaviour behaviour in live)
                if (started.Add(behaviour))
                    Invoke(behaviour, "Start");
            foreach (MonoBehaviour behaviour in live.Where(Live))
                Invoke(behaviour, "Update");
        }

        internal static void Add(GameObject root)
        {
            List<GameObject> tree = root.Tree();
            scene.AddRange(tree);
            foreach (GameObject obj in tree)
                Call(obj, "Awake");
        }

        internal static void Remove(GameObject root)
        {
            foreach (GameObject obj in root.Tree())
            {
                obj.destroyed = true;
                scene.Remove(obj);
            }
        }

        internal static void Call(GameObject obj, string method, params object[] args)
        {
            foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                Invoke(behaviour, method, args);
        }

        static bool Live(MonoBehaviour behaviour) => behaviour.enabled && behaviour.gameObject.activeInHierarchy && behaviour.gameObject;

        static void Invoke(MonoBehaviour behaviour, string method, params object[] args) =>
            behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }
}
