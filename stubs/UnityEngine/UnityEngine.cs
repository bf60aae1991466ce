// A plain stand-in for the Unity engine and its UI: only the types and members that src/ calls,
// doing the engine's work where a job reads the result. Engine at the bottom holds what only the
// start and the tests need: one frame, input, the screen size and an empty scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>
        /// Here only null counts as false. In Unity, an object that has been destroyed also counts
        /// as false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        // A UI object passes typeof(RectTransform), as in Unity, to get a RectTransform.
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Attach(transform);
            // The object only registers itself here and no Awake or OnEnable runs. Unity runs
            // Awake as soon as a component is added, whereas here the first thing called is Start,
            // in Engine.Frame.
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Transform parent;
        /// <summary>
        /// This position is not tied to the parent, so moving a parent leaves its children where
        /// they are. In Unity, children follow their parent.
        /// </summary>
        public Vector3 position;
        public Quaternion localRotation;

        // Children in the order they were made, as a scene lists them.
        List<Transform> children => Engine.objects.Select(o => o.transform).Where(t => t.parent == this).ToList();

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Vector3 forward
        {
            get
            {
                var a = localRotation.eulerAngles * (MathF.PI / 180);
                return new Vector3(MathF.Sin(a.y) * MathF.Cos(a.x), -MathF.Sin(a.x), MathF.Cos(a.y) * MathF.Cos(a.x));
            }
        }

        public void LookAt(Vector3 target)
        {
            var d = target - position;
            var degrees = 180 / MathF.PI;
            localRotation = Quaternion.Euler(-MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)) * degrees, MathF.Atan2(d.x, d.z) * degrees, 0);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// This returns nothing and the routine is not tied to this behaviour: it keeps running
        /// while the object is inactive. Unity returns a Coroutine and halts it when the object is
        /// deactivated.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        Material own;

        /// <summary>
        /// This copy stays in use even if sharedMaterial is reassigned later. In Unity, assigning
        /// sharedMaterial replaces the instance.
        /// </summary>
        public Material material => own ??= (Material)sharedMaterial.Copy();
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Vector2 mainTextureOffset;

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            if (propertyName == "_MainTex")
            {
                mainTextureOffset = offset;
            }
        }
    }

    public class Texture : Object { }

    public class AudioClip : Object { }

    public class AnimationState
    {
        public float speed = 1, time, length;
        internal bool playing;
    }

    public class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name] => states.TryGetValue(name, out var state) ? state : null;

        public void AddClip(string name, float length) => states[name] = new AnimationState { length = length };

        public void Play(string name)
        {
            if (this[name] != null)
            {
                this[name].playing = true;
            }
        }

        public bool IsPlaying(string name) => this[name]?.playing == true;

        internal void Advance()
        {
            foreach (var state in states.Values.Where(s => s.playing))
            {
                state.time += state.speed * Time.deltaTime;
                if (state.time < 0 || state.time > state.length)
                {
                    state.playing = false;
                    state.time = 0;
                }
            }
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// No sound plays, and isPlaying stays true until Stop, whatever the clip's length or loop
        /// setting. In Unity, a clip that does not loop ends by itself.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour { }

    public class Collider : Component { }

    public class CharacterController : Collider
    {
        /// <summary>
        /// This applies no gravity and no collisions, unlike Unity: it only moves the object
        /// horizontally by speed × 1/60.
        /// </summary>
        public bool SimpleMove(Vector3 speed)
        {
            transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
            return true;
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

        public static float Distance(Vector3 a, Vector3 b)
        {
            var d = a - b;
            return MathF.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        /// <summary>
        /// The angles are stored as given. Unity reports eulerAngles in the range 0 to 360, so a
        /// negative angle would read back differently there.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class SerializeFieldAttribute : Attribute { }

    public enum KeyCode { Escape }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => 1f / 60;
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseDown;
        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class RectTransformUtility
    {
        // The camera is not used: the rectangle is taken in screen pixels, centred on its position.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera camera)
        {
            return Math.Abs(screenPoint.x - rect.position.x) <= rect.sizeDelta.x / 2 && Math.Abs(screenPoint.y - rect.position.y) <= rect.sizeDelta.y / 2;
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(IEnumerator routine, float resumeAt, int frame)> routines = new List<(IEnumerator, float, int)>();
        static int frameCount;
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            Input.keysDown.Clear();
            Input.mouseDown = false;
            Time.time = 0;
            RenderSettings.skybox = null;
        }

        public static void Click(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.mouseDown = true;
        }

        public static void Key(KeyCode key) => Input.keysDown.Add(key);

        public static void Frame()
        {
            frameCount++;
            Time.time += Time.deltaTime;
            foreach (var behaviour in objects.ToArray().SelectMany(o => o.components.ToArray()).OfType<MonoBehaviour>())
            {
                if (behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                {
                    if (!behaviour.started)
                    {
                        behaviour.started = true;
                        behaviour.GetType().GetMethod("Start", AnyInstance)?.Invoke(behaviour, null);
                    }
                    behaviour.GetType().GetMethod("Update", AnyInstance)?.Invoke(behaviour, null);
                }
            }
            foreach (var routine in routines.ToArray())
            {
                // The small margin lets 3 frames of 1/60 s count as 0.05 s despite float rounding.
                if (routine.frame < frameCount && Time.time + 1e-5f >= routine.resumeAt)
                {
                    routines.Remove(routine);
                    Resume(routine.routine);
                }
            }
            foreach (var animation in objects.SelectMany(o => o.components).OfType<Animation>())
            {
                animation.Advance();
            }
            Input.keysDown.Clear();
            Input.mouseDown = false;
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frameCount));
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        public float value;
    }
}
