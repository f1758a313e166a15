// Stand-in for the UnityEngine game engine: a plain engine that runs the project's scripts the way
// the engine would (objects, transform hierarchy, one frame loop with fixed steps, coroutines,
// instantiate, plain 2D physics, camera, input, time, player prefs). Nothing is drawn or heard.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // ------------------------------------------------------------------ value types
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 down => new Vector2(0, -1);
        public static Vector2 left => new Vector2(-1, 0);
        public static Vector2 right => new Vector2(1, 0);
        public float magnitude => Mathf.Sqrt(x * x + y * y);
        public Vector2 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector2(x / m, y / m) : zero; } }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator -(Vector2 a) => new Vector2(-a.x, -a.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator *(float d, Vector2 a) => new Vector2(a.x * d, a.y * d);
        public static Vector2 operator /(Vector2 a, float d) => new Vector2(a.x / d, a.y / d);
        public static bool operator ==(Vector2 a, Vector2 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector2 a, Vector2 b) => !(a == b);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => $"({x:0.00}, {y:0.00})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? new Vector3(x / m, y / m, z / m) : zero; } }
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float xMin => x;
        public float yMin => y;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public enum KeyCode { None, Escape, Space, Return }
    public enum LogType { Error, Assert, Warning, Log, Exception }

    // ------------------------------------------------------------------ attributes
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName; public string menuName; public int order; }

    // ------------------------------------------------------------------ statics
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Rad2Deg = 180f / PI;
        public static float Sin(float f) => (float)Math.Sin(f);
        public static float Cos(float f) => (float)Math.Cos(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    }

    public static class Random
    {
        static System.Random _rng = new System.Random();
        public static void InitState(int seed) { _rng = new System.Random(seed); }
        /// <summary>
        /// NextDouble is used, so value and the float Range never reach their upper end here, while
        /// Unity's Random.value and float Range can return both ends.
        /// </summary>
        public static float value => (float)_rng.NextDouble();
        public static float Range(float min, float max) => min + (float)_rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => max <= min ? min : _rng.Next(min, max);
        public static Vector2 insideUnitCircle
        {
            get { float a = Range(0, 2 * Mathf.PI), r = Mathf.Sqrt(value); return new Vector2(Mathf.Cos(a) * r, Mathf.Sin(a) * r); }
        }
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// This stub has a fixed portrait size, which also fixes Camera.aspect at 0.5625; Unity
        /// reports the real screen or window in pixels.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static class Input
    {
        static bool _mouseDown, _escapeDown;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only mouse button 0 and the Escape key can read as down here, and only after the host's
        /// Tap or PressEscape; every other button or key always gives false, unlike Unity, which
        /// reads the devices.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && _escapeDown;
        /// <summary>Host side: mouse button 0 goes down at a screen point for the next frame.</summary>
        public static void Tap(Vector3 screenPoint) { mousePosition = screenPoint; _mouseDown = true; }
        /// <summary>Host side: the Escape (Android back) key goes down for the next frame.</summary>
        public static void PressEscape() { _escapeDown = true; }
        internal static void EndFrame() { _mouseDown = false; _escapeDown = false; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Application
    {
        static string _dataPath;
        public static string persistentDataPath
        {
            // Unity's persistentDataPath is read-only and chosen by the platform; here it defaults
            // to a GameData folder in the working directory and can be assigned, and each
            // assignment creates the folder and reloads PlayerPrefs from it.
            get { if (_dataPath == null) persistentDataPath = Path.Combine(Directory.GetCurrentDirectory(), "GameData"); return _dataPath; }
            set { _dataPath = value; Directory.CreateDirectory(value); PlayerPrefs.Reload(); }
        }
        public static string version = "1.0";
        public static int targetFrameRate;
        public static bool isQuitting { get; internal set; }
        public static void OpenURL(string url) => Console.WriteLine("open url: " + url);
        /// <summary>
        /// Unity's Quit ends the player (and is ignored in the editor); here it only prints and
        /// sets isQuitting, so the host may go on stepping frames.
        /// </summary>
        public static void Quit() { Console.WriteLine("application quit"); isQuitting = true; }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only int keys exist in this stub, kept in a JSON file under persistentDataPath; nothing
        /// reaches disk until Save, whereas Unity also writes PlayerPrefs when the application
        /// quits.
        /// </summary>
        static Dictionary<string, int> _ints = new Dictionary<string, int>();
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        internal static void Reload()
        {
            _ints = File.Exists(FilePath)
                ? Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(FilePath))
                : new Dictionary<string, int>();
        }
        public static int GetInt(string key, int defaultValue = 0) { var _ = Application.persistentDataPath; return _ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { var _ = Application.persistentDataPath; _ints[key] = value; }
        public static void Save() => File.WriteAllText(FilePath, Newtonsoft.Json.JsonConvert.SerializeObject(_ints));
    }

    // ------------------------------------------------------------------ objects
    public class Object
    {
        string _name = "";
        internal bool destroyed;
        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) { bool an = Dead(a), bn = Dead(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().Name + ")";

        /// <summary>
        /// The clone keeps the source's name here; Unity appends "(Clone)" to it.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent);
        /// <summary>
        /// The rotation argument is ignored in this stub; Unity applies it to the clone's
        /// transform.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T clone = Engine.Clone(original, null);
            Engine.GameObjectOf(clone).transform.position = position;
            return clone;
        }
        /// <summary>
        /// Destruction happens at once here and no OnDestroy message is sent; Unity defers Destroy
        /// to the end of the current frame and then calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>The active behaviours of a type, in the order they were made.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.behaviours.Where(b => b.isActiveAndEnabled).OfType<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        /// <summary>
        /// Unity leaves a new ScriptableObject's name empty and sends it Awake and OnEnable; this
        /// stub names it after the type and sends nothing.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type) { var so = (ScriptableObject)Activator.CreateInstance(type, true); so.name = type.Name; return so; }
    }

    /// <summary>Blank placeholder art.</summary>
    public class Sprite : Object { public Sprite() { } public Sprite(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip() { } public AudioClip(string name) { this.name = name; } }
    public class Material : Object
    {
        public Material() { }
        public Material(string name) { this.name = name; }
        public Vector2 textureOffset;
        public void SetTextureOffset(string name, Vector2 value) => textureOffset = value;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool _activeSelf = true;
        public string tag = "Untagged";
        public int layer;
        public RectTransform transform { get; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            // Every object gets a RectTransform in this stub, so transform always has sizeDelta
            // and rect; in Unity only UI objects carry a RectTransform, and others a plain
            // Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            this.components.Add(transform);
            foreach (var t in components) AddComponent(t);
        }

        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Engine.Added(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject _gameObject;
        public GameObject gameObject { get => _gameObject; internal set => _gameObject = value; }
        public RectTransform transform => _gameObject.transform;
        public override string name { get => _gameObject.name; set => _gameObject.name = value; }
        public string tag { get => _gameObject.tag; set => _gameObject.tag = value; }
        public bool CompareTag(string t) => _gameObject.tag == t;
        public T GetComponent<T>() => _gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _gameObject.GetComponent(type);
        public T GetComponentInChildren<T>() => _gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool awoken, started;
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (gameObject != null && gameObject.activeInHierarchy && awoken) Engine.Send(this, value ? "OnEnable" : "OnDisable");
            }
        }
        public bool isActiveAndEnabled => _enabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    // ------------------------------------------------------------------ transforms
    public class Transform : Component
    {
        [NonSerialized] internal Transform _parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent { get => _parent; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 position
        {
            // Positions ignore the parents' rotation: a parent's position and lossy scale are
            // applied but not its angles, while Unity rotates the local offset by the parent's
            // rotation. Example: a child at local (1,0,0) under a parent at (5,0,0) with scale 2
            // lands at (7,0,0) whatever the parent's Z angle.
            get => _parent == null ? localPosition : _parent.position + Vector3.Scale(_parent.lossyScale, localPosition);
            set
            {
                if (_parent == null) { localPosition = value; return; }
                Vector3 s = _parent.lossyScale, d = value - _parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }
        public Vector3 eulerAngles
        {
            // Angles simply add along the chain here; Unity composes rotations as quaternions,
            // which matches adding only for rotations about a single axis such as Z.
            get => _parent == null ? localEulerAngles : _parent.eulerAngles + localEulerAngles;
            set => localEulerAngles = _parent == null ? value : value - _parent.eulerAngles;
        }

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == _parent) return;
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            _parent?.children.Remove(this);
            _parent = newParent;
            _parent?.children.Add(this);
            if (worldPositionStays) position = world;
            bool now = gameObject.activeInHierarchy;
            if (was != now) Engine.ActivationChanged(gameObject, now);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        /// <summary>
        /// The rect is always centred on the object, as if the pivot sat in the middle, and no
        /// anchors exist; Unity derives rect from the pivot as well.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }

    public static class RectTransformUtility
    {
        /// <summary>With no camera (overlay canvas) world units are screen pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? (Vector2)worldPoint : cam.WorldToScreenPoint(worldPoint);
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and the result is always true: the point is only offset by the
            // rect's position and divided by its scale, whereas Unity with a camera casts a ray
            // onto the rect's plane and can return false.
            Vector3 s = rect.lossyScale, d = (Vector3)screenPoint - rect.position;
            localPoint = new Vector2(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y);
            return true;
        }
    }

    // ------------------------------------------------------------------ camera
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// Any enabled camera on an active object counts, the earliest made winning; Unity's
        /// Camera.main takes the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.cameras.FirstOrDefault(c => c.isActiveAndEnabled);

        /// <summary>
        /// Only an orthographic view is modelled, seeing a world height of 2 × orthographicSize
        /// around the camera. Example: size 5 with the fixed 0.5625 aspect maps viewport (1,1) to
        /// the camera position plus (2.81, 5).
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, p.z + v.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            Vector3 p = transform.position;
            return new Vector3((w.x - p.x) / (2 * orthographicSize * aspect) + 0.5f, (w.y - p.y) / (2 * orthographicSize) + 0.5f, w.z - p.z);
        }
        public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        public Vector3 ScreenToWorldPoint(Vector3 s) => ViewportToWorldPoint(ScreenToViewportPoint(s));
        public Vector3 WorldToScreenPoint(Vector3 w) => ViewportToScreenPoint(WorldToViewportPoint(w));
    }

    // ------------------------------------------------------------------ renderers, audio, particles
    public class Renderer : Component { public bool enabled = true; }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public bool flipX;
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public Color startColor = Color.white, endColor = Color.white;
        public float startWidth = 1, endWidth = 1;
        Vector3[] _positions = new Vector3[2];
        Material _material;
        public int positionCount { get => _positions.Length; set => Array.Resize(ref _positions, value); }
        public void SetPosition(int index, Vector3 position) => _positions[index] = position;
        public Vector3 GetPosition(int index) => _positions[index];
        public Material material { get => _material ?? (_material = new Material { name = name + " material" }); set => _material = value; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop, mute;
        public bool isPlaying { get; private set; }
        bool _paused;
        /// <summary>Names of the clips this source has played, in order (nothing while muted).</summary>
        [NonSerialized] public List<string> played = new List<string>();
        /// <summary>
        /// With no sound, isPlaying stays true after Play until Stop or Pause, even for a clip that
        /// does not loop; Unity clears it when the clip ends.
        /// </summary>
        public void Play() { isPlaying = true; _paused = false; if (!mute && clip != null) played.Add(clip.name); }
        public void PlayOneShot(AudioClip c) { if (!mute && c != null) played.Add(c.name); }
        public void Stop() { isPlaying = false; _paused = false; }
        public void Pause() { if (isPlaying) { isPlaying = false; _paused = true; } }
        public void UnPause() { if (_paused) { isPlaying = true; _paused = false; } }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int emitted;
        public MinMaxGradient colorOverLifetimeColor;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => emitted += count;
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule { _ps = this };

        public struct MinMaxGradient
        {
            public Color colorMin, colorMax;
            public MinMaxGradient(Color color) { colorMin = colorMax = color; }
        }

        public struct ColorOverLifetimeModule
        {
            internal ParticleSystem _ps;
            public MinMaxGradient color { get => _ps.colorOverLifetimeColor; set => _ps.colorOverLifetimeColor = value; }
        }
    }

    // ------------------------------------------------------------------ physics 2D
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float gravityScale = 1;
        public bool isKinematic;
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
        internal abstract Vector2 HalfExtents { get; }
        internal Vector2 Center => transform.position;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
        internal override Vector2 HalfExtents => new Vector2(WorldRadius, WorldRadius);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 HalfExtents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Vector2 relativeVelocity { get; internal set; }
    }

    public static class Physics2D
    {
        public static float gravity = -9.81f;

        /// <summary>
        /// The default mask -1 takes every layer; Unity's default, DefaultRaycastLayers, leaves out
        /// the Ignore Raycast layer.
        /// </summary>
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1)
        {
            return Engine.colliders.Where(c => c.isActiveAndEnabled && (layerMask & (1 << c.gameObject.layer)) != 0
                && Overlaps(point, radius, c)).ToArray();
        }

        static bool Overlaps(Vector2 p, float r, Collider2D c)
        {
            if (c is CircleCollider2D cc) return (cc.Center - p).magnitude <= cc.WorldRadius + r;
            Vector2 h = c.HalfExtents, d = p - c.Center;
            float dx = Math.Max(Math.Abs(d.x) - h.x, 0), dy = Math.Max(Math.Abs(d.y) - h.y, 0);
            return dx * dx + dy * dy <= r * r;
        }

        internal static bool Touching(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca) return Overlaps(a.Center, ca.WorldRadius, b);
            if (b is CircleCollider2D cb) return Overlaps(b.Center, cb.WorldRadius, a);
            Vector2 d = a.Center - b.Center, ha = a.HalfExtents, hb = b.HalfExtents;
            return Math.Abs(d.x) <= ha.x + hb.x && Math.Abs(d.y) <= ha.y + hb.y;
        }
    }

    // ------------------------------------------------------------------ social
    /// <summary>Forwards to the active social platform (see GooglePlayGames.PlayGamesPlatform).</summary>
    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
        public static void ReportProgress(string id, double progress, Action<bool> callback) => Active.ReportProgress(id, progress, callback);
        public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
        public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
    }

    // ------------------------------------------------------------------ Android
    /// <summary>A stand-in device with no installed packages.</summary>
    public class AndroidJavaObject
    {
        protected readonly string className;
        readonly List<AndroidJavaObject> _items = new List<AndroidJavaObject>();
        public AndroidJavaObject(string className) { this.className = className; }
        public T Call<T>(string method, params object[] args)
        {
            object result = method switch
            {
                "getPackageManager" => new AndroidJavaObject("android.content.pm.PackageManager"),
                "getInstalledPackages" => new AndroidJavaObject("java.util.List"),
                "size" => _items.Count,
                "get" => _items[(int)args[0]],
                _ => throw new NotSupportedException(className + "." + method),
            };
            return (T)result;
        }
        public T Get<T>(string field) => throw new NotSupportedException(className + "." + field);
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string field) => (T)(object)new AndroidJavaObject(className + "." + field);
    }

    // ------------------------------------------------------------------ the engine loop
    /// <summary>
    /// The engine's part: lifecycle messages, the frame loop the host steps, coroutines, cloning and
    /// the scene's references.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Collider2D> colliders = new List<Collider2D>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<Coroutine> _routines = new List<Coroutine>();
        static readonly HashSet<(Collider2D, Collider2D)> _contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        static float _fixedTime;

        /// <summary>Called after each frame's tween step, before LateUpdate (DG.Tweening hooks in here).</summary>
        public static Action<float> tweenStep;
        /// <summary>Raised by Reset, so libraries forget their state too.</summary>
        public static event Action onReset;

        /// <summary>Forgets every object and resets time, for a fresh start in the same process.</summary>
        public static void Reset()
        {
            behaviours.Clear(); exceptions.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear(); _routines.Clear(); _contacts.Clear();
            _fixedTime = 0; Time.timeScale = 1; Time.time = 0; Time.frameCount = 0;
            Application.isQuitting = false;
            Input.EndFrame();
            onReset?.Invoke();
        }

        // ----- lifecycle
        internal static void Added(Component c)
        {
            if (c is Behaviour b) behaviours.Add(b);
            if (c is Collider2D col) colliders.Add(col);
            if (c is Rigidbody2D rb) bodies.Add(rb);
            if (c is Camera cam) cameras.Add(cam);
            if (c.gameObject.activeInHierarchy) Activate(c);
        }

        static void Activate(Component c)
        {
            if (!(c is Behaviour b)) return;
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool active)
        {
            foreach (var c in go.components.ToList())
            {
                if (c.destroyed) continue;
                if (active) Activate(c);
                else if (c is Behaviour b && b.awoken)
                {
                    if (b.enabled) Send(b, "OnDisable");
                    if (b is MonoBehaviour mb) StopCoroutines(mb);
                }
            }
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf) ActivationChanged(child.gameObject, active);
        }

        internal static void Destroy(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) ActivationChanged(go, false);
                foreach (var child in go.transform.children.ToList()) Destroy(child.gameObject);
                go.transform.parent = null;
                foreach (var c in go.components) Forget(c);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.awoken && b.isActiveAndEnabled) Send(b, "OnDisable");
                Forget(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is Behaviour b) behaviours.Remove(b);
            if (c is MonoBehaviour mb) StopCoroutines(mb);
            if (c is Collider2D col) { colliders.Remove(col); _contacts.RemoveWhere(p => p.Item1 == col || p.Item2 == col); }
            if (c is Rigidbody2D rb) bodies.Remove(rb);
            if (c is Camera cam) cameras.Remove(cam);
        }

        /// <summary>Calls a message method by name (private ones too) when the component has it.</summary>
        public static bool Send(Component target, string message, params object[] args)
        {
            var key = (target.GetType(), message + args.Length);
            if (!_messages.TryGetValue(key, out var method))
            {
                for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                _messages[key] = method;
            }
            if (method == null) return false;
            try
            {
                object result = method.Invoke(target, args);
                if (result is IEnumerator routine && target is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            return true;
        }

        /// <summary>Exceptions the game's code threw; like the engine, the loop logs them and goes on.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        public static void LogException(Exception e)
        {
            exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        // ----- frame loop
        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;

            foreach (var b in behaviours.ToList())
                if (!b.started && b.isActiveAndEnabled && b is MonoBehaviour) { b.started = true; Send(b, "Start"); }

            _fixedTime += Time.deltaTime;
            while (_fixedTime >= Time.fixedDeltaTime)
            {
                _fixedTime -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Time.unscaledDeltaTime = Time.timeScale > 0 ? Time.fixedDeltaTime / Time.timeScale : Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                PhysicsStep(Time.fixedDeltaTime);
            }
            Time.deltaTime = dt * Time.timeScale;
            Time.unscaledDeltaTime = dt;

            Broadcast("Update");
            StepCoroutines();
            tweenStep?.Invoke(Time.deltaTime);
            Broadcast("LateUpdate");
            Input.EndFrame();
        }

        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToList())
                if (b.started && b.isActiveAndEnabled) Send(b, message);
        }

        /// <summary>Sends OnApplicationFocus(focus) to every active behaviour.</summary>
        public static void SendFocus(bool focus)
        {
            foreach (var b in behaviours.ToList())
                if (b.isActiveAndEnabled) Send(b, "OnApplicationFocus", focus);
        }

        static void PhysicsStep(float dt)
        {
            foreach (var rb in bodies.ToList())
            {
                if (!rb.gameObject.activeInHierarchy || rb.isKinematic) continue;
                rb.velocity += new Vector2(0, Physics2D.gravity * rb.gravityScale * dt);
                rb.transform.position += (Vector3)(rb.velocity * dt);
                rb.transform.localEulerAngles += new Vector3(0, 0, rb.angularVelocity * dt);
            }
            var live = colliders.Where(c => c.isActiveAndEnabled).ToList();
            _contacts.RemoveWhere(p => !live.Contains(p.Item1) || !live.Contains(p.Item2) || !Physics2D.Touching(p.Item1, p.Item2));
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject) continue;
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ra == null && rb == null) continue;
                    if (_contacts.Contains((a, b)) || !Physics2D.Touching(a, b)) continue;
                    _contacts.Add((a, b));
                    Vector2 va = ra != null ? ra.velocity : Vector2.zero, vb = rb != null ? rb.velocity : Vector2.zero;
                    // Trigger colliders also get OnCollisionEnter2D here, and only on first
                    // contact; Unity sends OnTriggerEnter2D for a trigger and also sends stay and
                    // exit messages.
                    SendCollision(a, b, vb - va);
                    SendCollision(b, a, va - vb);
                }
            // Only circle bodies against static non-trigger boxes are pushed apart; other touching
            // pairs pass through each other, unlike Unity's solver, which separates solid
            // colliders whenever one of them is dynamic.
            foreach (var rb in bodies)
                if (!rb.isKinematic && rb.GetComponent<CircleCollider2D>() is CircleCollider2D circle && circle.isActiveAndEnabled)
                    foreach (var box in colliders.OfType<BoxCollider2D>().ToList())
                        if (box.isActiveAndEnabled && !box.isTrigger && box.attachedRigidbody == null) KeepOutside(rb, circle, box);
        }

        /// <summary>Contacts are solid: a moving circle is kept outside a static box, with its speed into it removed.</summary>
        static void KeepOutside(Rigidbody2D rb, CircleCollider2D circle, BoxCollider2D box)
        {
            Vector2 c = circle.Center, b = box.Center, h = box.HalfExtents, d = c - b;
            float r = circle.WorldRadius;
            var closest = new Vector2(Mathf.Clamp(d.x, -h.x, h.x), Mathf.Clamp(d.y, -h.y, h.y));
            Vector2 n;
            float depth;
            if (closest == d)
            {
                bool alongX = h.x - Math.Abs(d.x) < h.y - Math.Abs(d.y);
                n = alongX ? new Vector2(Math.Sign(d.x) == 0 ? 1 : Math.Sign(d.x), 0) : new Vector2(0, Math.Sign(d.y) == 0 ? 1 : Math.Sign(d.y));
                depth = (alongX ? h.x - Math.Abs(d.x) : h.y - Math.Abs(d.y)) + r;
            }
            else
            {
                Vector2 away = d - closest;
                if (away.magnitude >= r) return;
                n = away.normalized;
                depth = r - away.magnitude;
            }
            rb.transform.position += (Vector3)(n * depth);
            float into = rb.velocity.x * n.x + rb.velocity.y * n.y;
            if (into < 0) rb.velocity -= n * into;
        }

        static void SendCollision(Collider2D self, Collider2D other, Vector2 relative)
        {
            if (!self.isActiveAndEnabled || !other.isActiveAndEnabled) return;
            var collision = new Collision2D { collider = other, relativeVelocity = relative };
            foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (b.isActiveAndEnabled) Send(b, "OnCollisionEnter2D", collision);
        }

        // ----- coroutines
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Advance(co);
            if (!co.done) _routines.Add(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.lastFrame = Time.frameCount;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                if (!top.MoveNext()) { co.stack.Pop(); continue; }
                if (co.done) return;
                object y = top.Current;
                // Only WaitForSeconds (scaled time, as in Unity) and nested IEnumerators are
                // understood; any other yielded value, a Coroutine included, resumes on the next
                // frame's coroutine step, whereas Unity waits for a yielded Coroutine to finish.
                if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
                else if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                return;
            }
            co.done = true;
        }

        static void StepCoroutines()
        {
            foreach (var co in _routines.ToList())
            {
                if (co.done || co.lastFrame == Time.frameCount || Time.time < co.resumeAt) continue;
                co.resumeAt = 0;
                try { Advance(co); }
                catch (Exception e) { co.done = true; LogException(e); }
            }
            _routines.RemoveAll(c => c.done);
        }

        static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var co in _routines) if (co.owner == (object)mb) co.done = true;
        }

        // ----- instantiate
        internal static GameObject GameObjectOf(Object o) => o as GameObject ?? (o as Component)?.gameObject;

        internal static T Clone<T>(T original, Transform parent) where T : Object
        {
            GameObject source = GameObjectOf(original);
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (var pair in map.ToList())
                if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
            copy.transform.CopyTransform(source.transform);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.SetActiveSilently(source.activeSelf);
            if (copy.activeInHierarchy) ActivationChanged(copy, true);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.SetActiveSilently(false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObject = go;
                go.components.Add(nc);
                map[c] = nc;
                Added(nc);
            }
            foreach (var child in source.transform.children)
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.CopyTransform(child);
                cc.transform._parent = go.transform;
                go.transform.children.Add(cc.transform);
                cc.SetActiveSilently(child.gameObject.activeSelf);
            }
            return go;
        }

        static void CopyTransform(this Transform to, Transform from)
        {
            to.localPosition = from.localPosition;
            to.localScale = from.localScale;
            to.localEulerAngles = from.localEulerAngles;
            if (to is RectTransform rt && from is RectTransform rf) rt.sizeDelta = rf.sizeDelta;
        }

        static void SetActiveSilently(this GameObject go, bool value) =>
            typeof(GameObject).GetField("_activeSelf", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, value);

        static bool IsEngineType(Type t) => t.Assembly == typeof(Engine).Assembly;

        /// <summary>The fields the engine would serialize: public or [SerializeField], not [NonSerialized].</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || f.Name.Contains("k__BackingField") && !IsEngineType(t)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField)) || IsEngineType(t) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) yield return f;
                }
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType()))
            {
                if (f.DeclaringType == typeof(Behaviour) && (f.Name == "awoken" || f.Name == "started")) continue;
                f.SetValue(to, Remap(f.GetValue(from), f.FieldType, map));
            }
        }

        static object Remap(object value, Type type, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, item?.GetType(), map));
                return copy;
            }
            if (value is Array array)
            {
                var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), null, map), i);
                return copy;
            }
            // Any UnityEvent-derived field gets a fresh empty event, so listeners set on the
            // original are not carried over; Unity's clone keeps the persistent listeners.
            for (Type t = value?.GetType(); t != null; t = t.BaseType)
                if (t.Namespace == "UnityEngine.Events") return Activator.CreateInstance(value.GetType());
            // A field holding a plain class instance keeps pointing at the same instance in the
            // clone; Unity serializes [Serializable] class fields by value, so its clone gets a
            // separate copy.
            return value;
        }

        // ----- the scene's references
        /// <summary>
        /// Stands in for the scene: every serialized reference of the component that is null gets a
        /// blank object (a child object, a child carrying the component, a new asset, a placeholder).
        /// </summary>
        public static void FillReferences(Component component, int depth = 0)
        {
            if (depth > 8) return;
            foreach (var f in SerializedFields(component.GetType()))
            {
                if (IsEngineType(f.DeclaringType) || f.GetValue(component) != null && !(f.GetValue(component) is Object o && o == null)) continue;
                Type t = f.FieldType;
                object value = null;
                if (t == typeof(GameObject)) value = Child(component, f.Name).gameObject;
                else if (typeof(Transform).IsAssignableFrom(t)) value = Child(component, f.Name);
                else if (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                {
                    var c = Child(component, f.Name).gameObject.AddComponent(t);
                    FillReferences(c, depth + 1);
                    value = c;
                }
                else if (typeof(ScriptableObject).IsAssignableFrom(t) && !t.IsAbstract) value = ScriptableObject.CreateInstance(t);
                else if (t == typeof(Sprite) || t == typeof(AudioClip) || t == typeof(Material))
                    value = Activator.CreateInstance(t, f.Name);
                if (value != null) f.SetValue(component, value);
            }
        }

        static RectTransform Child(Component owner, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go.transform;
        }
    }
}
