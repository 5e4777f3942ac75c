// Stand-in for the Unity engine (UnityEngine): not Unity, just enough of it for the level's
// scripts to build and run. Only the members the scripts call, plus the few a host needs to
// build a scene and play it: new GameObject, AddComponent, Transform.SetParent,
// GameObject.Prefab, Input.Press, PlayerPrefs.Keys and Engine.Frame.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// A component's own name stays null here, whereas Unity's Component.name returns its
        /// GameObject's name.
        /// </summary>
        public string name;

        // Clones a GameObject with its components, places it and adds it to the loaded scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            GameObject source = (GameObject)original;
            GameObject clone = new GameObject(source.name + "(Clone)");
            clone.SetActive(source.activeSelf);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            // Only components are copied, by a shallow member copy, and children are not cloned,
            // unlike Unity, which copies the whole hierarchy.
            foreach (Component component in source.components)
            {
                Component copy = (Component)component.MemberwiseClone();
                copy.gameObject = clone;
                clone.components.Add(copy);
            }
            return clone;
        }

        public static Object FindObjectOfType(System.Type type)
        {
            foreach (GameObject gameObject in SceneManager.loaded)
            {
                Component found = gameObject.activeSelf ? gameObject.GetComponent(type) : null;
                if (found != null)
                    return found;
            }
            return null;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool placed)
        {
            this.name = name;
            // Every object gets a RectTransform, so that UI graphics can use it.
            transform = new RectTransform { gameObject = this };
            if (placed)
                SceneManager.loaded.Add(this);
        }

        // Stand-in only: a prefab, built by the host and not placed in the scene.
        public static GameObject Prefab(string name) { return new GameObject(name, false); }

        /// <summary>
        /// Only this object's flag changes: its children stay active and no OnEnable or OnDisable
        /// runs, unlike Unity, where an inactive parent makes its children inactive.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(System.Type type)
        {
            // The transform is not in this list, so GetComponent<Transform>() gives null here,
            // unlike Unity.
            return components.Find(type.IsInstanceOfType);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public Component GetComponent(System.Type type) { return gameObject.GetComponent(type); }

        public T GetComponentInChildren<T>() where T : Component
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).GetComponentInChildren<T>();
            return found;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        readonly List<Transform> children = new List<Transform>();

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// Unity also removes the child from its old parent and sets transform.parent; this stub
        /// only adds the child to the new parent's list.
        /// </summary>
        public void SetParent(Transform parent) { parent.children.Add(this); }

        public void LookAt(Transform target)
        {
            Vector3 to = new Vector3(target.position.x - position.x, target.position.y - position.y, target.position.z - position.z);
            double flat = System.Math.Sqrt(to.x * to.x + to.z * to.z), degrees = 180 / System.Math.PI;
            rotation = Quaternion.Euler((float)(System.Math.Atan2(-to.y, flat) * degrees), (float)(System.Math.Atan2(to.x, to.z) * degrees), 0);
        }
    }

    public class RectTransform : Transform
    {
        public Vector3 localScale = new Vector3(1, 1, 1);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.Schedule(this, time, repeatRate, methodName, null);
        }

        /// <summary>
        /// Unity returns a Coroutine, which this stub does not; here a yield of anything but
        /// WaitForSeconds is due at once, so it can resume in the same frame rather than the next.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) { Engine.Step(this, routine); }

        internal void Call(string methodName)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
                method.Invoke(this, null);
        }
    }

    // Stand-in only: the player loop, one frame at a time, as the host asks for it.
    public static class Engine
    {
        class Pending
        {
            public MonoBehaviour owner;
            public float due, rate;
            public string method;
            public IEnumerator routine;
        }

        static readonly List<Pending> pending = new List<Pending>();

        internal static void Schedule(MonoBehaviour owner, float delay, float rate, string method, IEnumerator routine)
        {
            pending.Add(new Pending { owner = owner, due = Time.time + delay, rate = rate, method = method, routine = routine });
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                Schedule(owner, wait == null ? 0 : wait.seconds, 0, null, routine);
            }
        }

        internal static void Clear() { pending.Clear(); }

        // Start once on each new behaviour, then Update, the invokes and coroutines that are due,
        // and LateUpdate. Game time runs at the frame's length times Time.timeScale.
        public static void Frame(float length)
        {
            Time.deltaTime = length * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Running())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started)
                    behaviour.Call("Update");
            foreach (Pending due in pending.ToArray())
            {
                if (due.due > Time.time || !SceneManager.loaded.Contains(due.owner.gameObject))
                    continue;
                if (due.rate > 0)
                    due.due += due.rate;
                else
                    pending.Remove(due);
                if (due.routine != null)
                    Step(due.owner, due.routine);
                else
                    due.owner.Call(due.method);
            }
            foreach (MonoBehaviour behaviour in Running())
                if (behaviour.started)
                    behaviour.Call("LateUpdate");
            Input.down.Clear();
        }

        // The enabled behaviours of the scene's active objects, in the order they were added.
        static List<MonoBehaviour> Running()
        {
            List<MonoBehaviour> running = new List<MonoBehaviour>();
            foreach (GameObject gameObject in SceneManager.loaded)
                foreach (Component component in gameObject.components)
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;
                    if (gameObject.activeSelf && behaviour != null && behaviour.enabled)
                        running.Add(behaviour);
                }
            return running;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1;
    }

    public enum KeyCode { P, U }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

        // Stand-in only: the key is down during the next frame.
        public static void Press(KeyCode key) { down.Add(key); }
    }

    public record struct Vector3(float x, float y, float z)
    {
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        /// <summary>
        /// Components print at full float precision, unlike Unity, which rounds them to a few
        /// decimals.
        /// </summary>
        public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
    }

    // Keeps the angles it was made from.
    public record struct Quaternion(Vector3 eulerAngles)
    {
        public static Quaternion Euler(float x, float y, float z) { return new Quaternion(new Vector3(x, y, z)); }
    }

    public record struct Color(float r, float g, float b, float a)
    {
        public static Color green { get { return new Color(0, 1, 0, 1); } }
        public static Color red { get { return new Color(1, 0, 0, 1); } }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public static class Mathf
    {
        public static float Floor(float f) { return (float)System.Math.Floor(f); }
        public static float Clamp(float value, float min, float max) { return System.Math.Clamp(value, min, max); }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
    }

    // Kept in memory, across scene loads.
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, int> values = new SortedDictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            values.TryGetValue(key, out value);
            return value;
        }

        public static void SetInt(string key, int value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }

        // Stand-in only: the keys set so far, for the host to show.
        public static IEnumerable<string> Keys { get { return values.Keys; } }
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Nothing integrates these values: unlike Unity's physics, velocity never moves the
        /// object.
        /// </summary>
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
    }

    // Keeps what it was last told, for the host to show.
    public class Animator : Behaviour
    {
        public string last;
        public void SetTrigger(string name) { last = name; }
        public void SetBool(string name, bool value) { last = name + "=" + value; }
    }

    public class Animation : Behaviour
    {
        public string played;
        public void Play(string animation) { played = animation; }
    }

    public class AudioClip : Object { }

    public class HideInInspector : System.Attribute { }

    public class SerializeField : System.Attribute { }
}
