// Stand-in for the Unity engine, which is not rebuilt: only the members that src/, the example and the tests call.
// Engine.Frame plays one frame as Unity's player would: Start, contacts, Update, coroutines, then destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
    /// <summary>
    /// Equality here is exact, field by field, while Unity's == on Vector3 treats vectors closer
    /// than about 1e-5 as equal.
    /// </summary>
    public record struct Vector3(float x, float y, float z) {
        public static Vector3 one => new(1, 1, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
    }

    public record struct Quaternion(float x, float y, float z, float w) {
        public static Quaternion identity => new(0, 0, 0, 1);
    }

    public record struct Color(float r, float g, float b, float a);

    public record struct Bounds(Vector3 min, Vector3 max);

    public record Collision(GameObject gameObject, Collider collider);

    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute {
        public HeaderAttribute(string header) { }
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Object {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// Marks the object and its whole hierarchy destroyed at once, so they test false straight
        /// away, and takes only a GameObject; Unity's Destroy accepts any Object and keeps it alive
        /// until the frame ends.
        /// </summary>
        public static void Destroy(GameObject obj) {
            foreach (var g in obj.Tree()) {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live().SelectMany(g => g.components.OfType<T>()).ToArray();

        /// <summary>
        /// Copies the original's hierarchy; of the scripts it copies public and [SerializeField] fields but not
        /// UnityEvents, pointing references into the hierarchy at the copies. The copy is active.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            var copies = new Dictionary<Object, Object>();
            var root = Clone(original as GameObject ?? (original as Component).gameObject, null, copies);
            root.active = true;
            root.transform.position = position;
            root.transform.rotation = rotation;
            foreach (var (source, copy) in copies)
                for (var t = source.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                    foreach (var f in t.GetFields(Engine.Declared))
                        if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                            f.SetValue(copy, Map(f.GetValue(source), copies));
            return (T)copies[original];
        }

        static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies) {
            // The copy keeps the original's name, whereas Unity's Instantiate appends "(Clone)" to
            // the root's name.
            var copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            var from = original.transform;
            (copy.transform.parent, copy.transform.position, copy.transform.rotation, copy.transform.localScale) = (parent, from.position, from.rotation, from.localScale);
            copies[original] = copy;
            foreach (var c in original.components) copies[c] = c is Transform ? copy.transform : copy.AddComponent(c.GetType());
            foreach (var child in from.children) Clone(child.gameObject, copy.transform, copies);
            return copy;
        }

        static object Map(object value, Dictionary<Object, Object> copies) {
            switch (value) {
                case Object o:
                    return copies.GetValueOrDefault(o, o);
                case Array array:
                    var copy = (Array)array.Clone();
                    for (int i = 0; i < array.Length; i++) copy.SetValue(Map(array.GetValue(i), copies), i);
                    return copy;
                default:
                    return value;
            }
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new();
        public Transform transform { get; }
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type) {
            // No Awake or OnEnable is called, unlike Unity, which runs them at once when a script
            // is added to an active object.
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();

        /// <summary>
        /// Inactive and destroyed children are included, unlike Unity's default, which skips
        /// components on inactive objects.
        /// </summary>
        public T[] GetComponentsInChildren<T>() => Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        public void SetActive(bool value) => active = value;

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Transform : Component {
        /// <summary>
        /// A world position stored apart from the parent: moving a parent leaves its children in
        /// place, unlike Unity, where children follow the parent.
        /// </summary>
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal readonly List<Transform> children = new();
        Transform parentTransform;

        public Transform parent {
            get => parentTransform;
            set {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }
    }

    /// <summary>A box centred on the object's position and sized by its scale.</summary>
    public class Collider : Component {
        public Bounds bounds => new(transform.position - transform.localScale * .5f, transform.position + transform.localScale * .5f);
    }

    /// <summary>Forces change the velocity; nothing moves bodies.</summary>
    public class Rigidbody : Component {
        public Vector3 velocity;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
            var direction = transform.position - explosionPosition + new Vector3(0, upwardsModifier, 0);
            // The whole force goes into velocity, without Unity's division by mass or fall-off
            // with distance; with a radius of zero it reaches only a body at the centre, where
            // Unity applies full force at any distance.
            if ((transform.position - explosionPosition).magnitude <= explosionRadius) velocity += direction * (explosionForce / direction.magnitude);
        }
    }

    public class MonoBehaviour : Component {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) {
            var running = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(running);
            Engine.Step(running);
        }

        public void StopAllCoroutines() => Engine.routines.RemoveAll(r => r.owner == this);
    }

    public static class Physics {
        /// <summary>True when a live collider's box comes within radius of position.</summary>
        public static bool CheckSphere(Vector3 position, float radius) => Engine.Colliders().Any(c =>
            new Vector3(Gap(position.x, c.bounds.min.x, c.bounds.max.x), Gap(position.y, c.bounds.min.y, c.bounds.max.y),
                Gap(position.z, c.bounds.min.z, c.bounds.max.z)).magnitude <= radius);

        static float Gap(float p, float min, float max) => Math.Max(Math.Max(min - p, p - max), 0);
    }

    public static class Random {
        static readonly System.Random random = new();

        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (float)random.NextDouble() * (maxInclusive - minInclusive);

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Time {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine(message);
    }

    public static class Application {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and play carries on, whereas a Unity player shuts down.
        /// </summary>
        public static void Quit() => quitting?.Invoke();
    }

    /// <summary>The player: it keeps the scene's objects and calls the scripts' messages by name.</summary>
    public static class Engine {
        internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<Routine> routines = new();
        static HashSet<(Collider, Collider)> touching = new();

        internal class Routine {
            internal MonoBehaviour owner;
            internal IEnumerator body;
            internal float wait;
        }

        internal static bool Alive(GameObject g) => !g.destroyed && g.activeInHierarchy;

        internal static IEnumerable<GameObject> Live() => objects.Where(Alive);

        internal static IEnumerable<Collider> Colliders() => Live().SelectMany(g => g.components.OfType<Collider>());

        static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        /// <summary>Plays one frame of deltaTime seconds.</summary>
        public static void Frame(float deltaTime) {
            Time.deltaTime = deltaTime;
            var waiting = routines.ToList();
            foreach (var m in Behaviours().Where(m => !m.started)) {
                m.started = true;
                Send(m, "Start");
            }

            var colliders = Colliders().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && Overlap(colliders[i].bounds, colliders[j].bounds)) now.Add((colliders[i], colliders[j]));
            foreach (var pair in now) {
                if (!touching.Contains(pair)) Contact(pair.Item1, pair.Item2, "OnCollisionEnter");
                Contact(pair.Item1, pair.Item2, "OnCollisionStay");
            }
            touching = now;

            foreach (var m in Behaviours().Where(m => m.started)) Send(m, "Update");
            foreach (var r in waiting)
                if (routines.Contains(r) && Alive(r.owner.gameObject) && (r.wait -= deltaTime) <= 0) Step(r);

            foreach (var g in objects.Where(g => g.destroyed).ToList()) {
                foreach (var m in g.components.OfType<MonoBehaviour>()) Call(m, "OnDestroy");
                g.transform.parent = null;
                objects.Remove(g);
            }
        }

        /// <summary>Sets a field as a scene file sets a serialized one, private fields of base classes included.</summary>
        public static void Set(Object target, string field, object value) => ((FieldInfo)Member(target.GetType(), field)).SetValue(target, value);

        internal static void Step(Routine r) {
            if (r.body.MoveNext()) r.wait = (r.body.Current as WaitForSeconds)?.seconds ?? 0;
            else routines.Remove(r);
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;

        static void Contact(Collider a, Collider b, string message) {
            foreach (var (self, other) in new[] { (a, b), (b, a) })
                foreach (var m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                    if (Alive(other.gameObject)) Send(m, message, new Collision(other.gameObject, other));
        }

        static void Send(MonoBehaviour m, string message, params object[] args) {
            if (Alive(m.gameObject)) Call(m, message, args);
        }

        static void Call(MonoBehaviour m, string message, params object[] args) => (Member(m.GetType(), message) as MethodInfo)?.Invoke(m, args);

        static MemberInfo Member(Type type, string name) =>
            type is null ? null : type.GetMember(name, Declared).FirstOrDefault() ?? Member(type.BaseType, name);
    }
}

namespace UnityEngine.Events {
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase { }

    public class UnityEvent<T0> : UnityEventBase {
        readonly List<UnityAction<T0>> calls = new();

        public void AddListener(UnityAction<T0> call) => calls.Add(call);

        public void RemoveAllListeners() => calls.Clear();

        public void Invoke(T0 arg0) => calls.ForEach(call => call(arg0));
    }
}

namespace UnityEngine.SceneManagement {
    public record struct Scene(string name);

    public static class SceneManager {
        static Scene active;

        public static Scene GetActiveScene() => active;

        /// <summary>Destroys the objects of the current scene; the caller builds the new scene's objects.</summary>
        public static void LoadScene(string sceneName) {
            Engine.objects.ForEach(Object.Destroy);
            // The active scene changes at once; Unity completes LoadScene only in the next frame.
            active = new Scene(sceneName);
        }
    }
}
