// A plain stand-in for the Unity engine: scene objects, components, Invoke, Destroy and the frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        private static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// The cast lets only a GameObject through, so passing a component throws here, whereas
        /// Unity's Destroy also removes a single component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Engine.clock + t));
        /// <summary>
        /// Only a GameObject is accepted here, while Unity also takes a component and keeps the
        /// object it is on.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.components).OfType<T>().ToArray();

        /// <summary>
        /// The copy keeps the original's name, while Unity gives a clone the original's name with
        /// "(Clone)" added.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            foreach (Component c in map.Values.OfType<Component>())
            {
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object n))
                        {
                            f.SetValue(c, n);
                        }
                    }
                }
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        private static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map)
        {
            var n = (GameObject)g.MemberwiseClone();
            n.keep = false;
            n.components = new List<Component>();
            map[g] = n;
            foreach (Component c in g.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.awoken = k.started = false;
                map[c] = k;
                n.components.Add(k);
            }
            n.transform = (Transform)map[g.transform];
            n.transform.children = new List<Transform>();
            n.transform.parentT = parent;
            parent?.children.Add(n.transform);
            Engine.objects.Add(n);
            foreach (Transform child in g.transform.children)
            {
                Copy(child.gameObject, n.transform, map);
            }
            return n;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool keep;
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is called here, unlike Unity, which calls them when an object
        /// is activated or deactivated.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public bool CompareTag(string t) => tag == t;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(g => g.name == name);

        public T AddComponent<T>() where T : Component, new()
        {
            // Awake waits for the next Engine.Frame here, while Unity runs Awake inside
            // AddComponent when the object is active.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual bool Running => gameObject.activeInHierarchy && !destroyed;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        internal override bool Running => enabled && base.Running;
    }

    public class MonoBehaviour : Behaviour
    {
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.clock + time));
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent => parentT;
        public Vector3 right => rotation * Vector3.right;
        public Transform GetChild(int index) => children[index];

        public Vector3 position
        {
            // Parent scale plays no part in the world position here, while Unity's Transform
            // applies the parent's scale too.
            get => parentT == null ? localPosition : parentT.position + parentT.rotation * localPosition;
            set => localPosition = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
        }

        public Quaternion rotation
        {
            get => parentT == null ? localRotation : parentT.rotation * localRotation;
            set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }

        public void SetParent(Transform p)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            position = pos;
            rotation = rot;
        }
    }

    // The host's side of the engine: it runs the frames and sets what the Inspector would.
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(MonoBehaviour who, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static List<(GameObject obj, float at)> destroys = new List<(GameObject, float)>();
        internal static float clock;

        internal static IEnumerable<GameObject> Live() => objects.Where(g => g.activeInHierarchy).ToList();

        // Runs one frame of dt seconds.
        public static void Frame(float dt = 1 / 60f)
        {
            Time.deltaTime = dt * Time.timeScale;
            clock += Time.deltaTime;
            Component[] all = Object.FindObjectsOfType<Component>();
            foreach (Component c in all.Where(c => !c.awoken).ToList())
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            foreach (Component c in all.Where(c => !c.started && c.Running).ToList())
            {
                c.started = true;
                Call(c, "Start");
            }
            if (Time.timeScale > 0)
            {
                // FixedUpdate and the physics step run once per frame with that frame's time,
                // while Unity runs them on a fixed timestep, zero or several times in a frame.
                Each("FixedUpdate");
                Physics2D.Step(Time.deltaTime);
            }
            Each("Update");
            foreach (var i in invokes.Where(i => i.at <= clock).OrderBy(i => i.at).ToList())
            {
                invokes.Remove(i);
                if (!i.who.destroyed)
                {
                    Call(i.who, i.method);
                }
            }
            foreach (var d in destroys.Where(d => d.at <= clock).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
            if (SceneManager.pending is int scene)
            {
                SceneManager.pending = null;
                objects.Where(g => g.transform.parent == null && !g.keep).ToList().ForEach(Remove);
                SceneManager.current = scene;
                Console.WriteLine($"scene {scene} loaded");
                SceneManager.builder(scene);
            }
            Input.last = new HashSet<KeyCode>(Input.held);
        }

        // Clears the scene, the timers, the input and the time scale.
        public static void Reset()
        {
            objects.ToList().ForEach(Remove);
            invokes.Clear();
            destroys.Clear();
            clock = 0;
            Time.timeScale = 1;
            SceneManager.pending = null;
            Input.held.Clear();
            Input.last.Clear();
            Input.mousePosition = new Vector3();
        }

        // Sets a serialized field by name, as the Inspector does.
        public static T Set<T>(this T target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return target;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        private static void Each(string message)
        {
            foreach (Component c in Object.FindObjectsOfType<Component>())
            {
                if (c.started && c.Running)
                {
                    Call(c, message);
                }
            }
        }

        internal static void Call(Component c, string name, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                m?.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
            }
            catch (Exception e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine($"{c.GetType().Name}.{name}: {e.Message}");
            }
        }

        private static void Remove(GameObject g)
        {
            if (g.destroyed)
            {
                return;
            }
            g.transform.children.ToList().ForEach(t => Remove(t.gameObject));
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            g.transform.parentT?.children.Remove(g.transform);
        }
    }
}
