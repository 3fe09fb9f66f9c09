// Stand-in for the Unity engine: the scene, frames and 2D box physics the scripts call, without drawing or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new();
        internal static List<(MonoBehaviour owner, IEnumerator routine, double at)> routines = new();
        internal static List<(GameObject obj, double at)> destroys = new();
        internal static HashSet<(BoxCollider2D, BoxCollider2D)> contacts = new();
        internal static double time;

        internal static List<T> Active<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();

        static void Send(IEnumerable<Component> to, string message, params object[] args)
        {
            foreach (var b in to.OfType<MonoBehaviour>().ToList())
                b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args);
        }

        /// <summary>
        /// Only Start, FixedUpdate, Update and OnCollisionEnter2D are ever sent; Unity also sends
        /// Awake, OnEnable and trigger messages. FixedUpdate runs exactly once per frame and only
        /// while timeScale is above zero, whereas Unity runs it on its own fixed step.
        /// </summary>
        public static void Frame(params KeyCode[] keys)
        {
            Input.before = Input.held;
            Input.held = new HashSet<KeyCode>(keys);
            time += Time.deltaTime;
            foreach (var b in Active<MonoBehaviour>().Where(b => !b.started))
            {
                b.started = true;
                Send(new[] { b }, "Start");
            }
            if (Time.timeScale > 0)
            {
                Send(Active<MonoBehaviour>().Where(b => b.started), "FixedUpdate");
                Step(Time.deltaTime);
            }
            Send(Active<MonoBehaviour>().Where(b => b.started), "Update");
            foreach (var r in routines.Where(r => time >= r.at).ToList())
            {
                routines.Remove(r);
                Run(r.owner, r.routine);
            }
            foreach (var d in destroys.Where(d => time >= d.at).ToList())
            {
                destroys.Remove(d);
                Remove(d.obj);
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (owner && routine.MoveNext())
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Remove(GameObject g)
        {
            g.destroyed = true;
            g.components.ForEach(c => c.destroyed = true);
            objects.Remove(g);
            objects.Where(o => o.transform.parent == g.transform).ToList().ForEach(Remove);
        }

        static bool Overlap(Bounds a, Bounds b) => a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y;

        internal static Collider2D OverlapArea(Bounds area, int layerMask) =>
            Active<BoxCollider2D>().FirstOrDefault(c => (layerMask >> c.gameObject.layer & 1) == 1 && Overlap(c.bounds, area));

        /// <summary>
        /// Gravity acts only on Dynamic bodies, and the only separation is lifting a falling
        /// Dynamic box onto a box without a Rigidbody2D; other overlaps pass through and only send
        /// OnCollisionEnter2D, while Unity keeps dynamic bodies out of solid colliders.
        /// </summary>
        static void Step(float dt)
        {
            var boxes = Active<BoxCollider2D>().Where(c => !c.isTrigger).ToList();
            foreach (var rb in Active<Rigidbody2D>())
            {
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                    rb.linearVelocity.y -= 9.81f * dt;
                rb.transform.position += (Vector3)rb.linearVelocity * dt;
                var box = rb.GetComponent<BoxCollider2D>();
                if (rb.bodyType != RigidbodyType2D.Dynamic || rb.linearVelocity.y >= 0 || !box)
                    continue;
                foreach (var ground in boxes.Where(g => !g.GetComponent<Rigidbody2D>() && Overlap(g.bounds, box.bounds)))
                {
                    rb.transform.position += new Vector3(0, ground.bounds.max.y - box.bounds.min.y);
                    rb.linearVelocity.y = 0;
                }
            }
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var a = boxes[i];
                    var b = boxes[j];
                    if ((a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>()) && Overlap(a.bounds, b.bounds) && now.Add((a, b)) && !contacts.Contains((a, b)))
                    {
                        Send(a.gameObject.components, "OnCollisionEnter2D", new Collision2D { collider = b });
                        Send(b.gameObject.components, "OnCollisionEnter2D", new Collision2D { collider = a });
                    }
                }
            contacts = now;
        }
    }

#pragma warning disable CS0660, CS0661
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => (object)o != null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (object)a == b || !a && !b;
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject can be destroyed here, since the cast throws for a component, which
        /// Unity would remove on its own.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.destroys.Add(((GameObject)obj, Engine.time + t));

        /// <summary>
        /// Components are shallow member-wise copies and the original's children are not copied,
        /// whereas Unity clones the whole hierarchy.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var g = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
            g.transform.localScale = original.transform.localScale;
            g.transform.position = position;
            g.transform.rotation = rotation;
            g.components.AddRange(original.components.Select(c => c.Clone(g)));
            return g;
        }

        public static T FindFirstObjectByType<T>() where T : Object => Engine.Active<T>().FirstOrDefault();
    }
#pragma warning restore CS0660, CS0661

    public class GameObject : Object
    {
        internal List<Component> components = new();
        public Transform transform;
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        // Objects made before the first scene loads are assets (prefabs), outside every scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (SceneManagement.SceneManager.loaded >= 0)
                Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;

        internal Component Clone(GameObject g)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = g;
            return c;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform
    {
        internal GameObject gameObject;
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;

        /// <summary>
        /// A parent's scale only mirrors x by its sign, and rotation is ignored, where Unity
        /// applies both; BoxCollider2D bounds likewise ignore scale.
        /// </summary>
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + Mirror(localPosition);
            set => localPosition = parent == null ? value : Mirror(value + parent.position * -1);
        }

        Vector3 Mirror(Vector3 v) => parent.localScale.x < 0 ? new Vector3(-v.x, v.y, v.z) : v;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 down => new Vector3(0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Bounds
    {
        public Vector3 min, max;
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
        public static int Min(int a, int b) => Math.Min(a, b);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>
        /// Every frame counts as a fixed 0.02 s times timeScale, not the real elapsed time Unity
        /// reports.
        /// </summary>
        public static float deltaTime => timeScale / 50;
    }

    public enum KeyCode { A, C, D, J, L, M, N, T, X, Y }

    public static class Input
    {
        internal static HashSet<KeyCode> held = new(), before = held;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
    }

    public enum RigidbodyType2D { Dynamic, Kinematic }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 linearVelocity;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Bounds bounds => new Bounds { min = transform.position + (Vector3)size * -0.5f, max = transform.position + (Vector3)size * 0.5f };
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
    }

    public struct LayerMask
    {
        public static string[] layers = new string[32];
        int mask;

        public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int m) => new LayerMask { mask = m };
    }

    public static class Physics2D
    {
        /// <summary>
        /// pointA must be the lower-left and pointB the upper-right corner, while Unity accepts any
        /// two opposite corners.
        /// </summary>
        public static Collider2D OverlapArea(Vector2 pointA, Vector2 pointB, int layerMask) =>
            Engine.OverlapArea(new Bounds { min = pointA, max = pointB }, layerMask);
    }

    public class Animator : Component
    {
        internal Dictionary<string, object> parameters = new();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine("Playing " + clip.name);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SerializeField : Attribute
    {
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static List<Action> scenesInBuild = new();
        internal static int loaded = -1;

        public static Scene GetActiveScene() => new Scene { buildIndex = loaded };

        /// <summary>
        /// The load completes inside this call, whereas Unity finishes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.objects.ToList().ForEach(Engine.Remove);
            Engine.routines.Clear();
            Engine.destroys.Clear();
            Engine.contacts.Clear();
            loaded = sceneBuildIndex;
            scenesInBuild[sceneBuildIndex]();
        }
    }
}
