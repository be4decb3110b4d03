// Stand-in for the engine's API (UnityEngine): time, input, camera, 2D physics, rendering, audio,
// animation, the console, the application and JSON. No output device: what would be seen or heard is kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>Static, so it stays as it is across scene loads.</summary>
        public static float timeScale = 1;
        public static float deltaTime;
        public static int frameCount;
        internal static double elapsed;
    }

    public static class Debug
    {
        public static readonly List<string> console = new List<string>();
        /// <summary>
        /// Messages only go into this list, which Host prints; Unity writes them to its log
        /// instead.
        /// </summary>
        public static void Log(object message) => console.Add(message?.ToString());
        /// <summary>
        /// An error is a plain entry with an "Error: " prefix, where Unity logs it at error level
        /// without changing the text.
        /// </summary>
        public static void LogError(object message) => console.Add("Error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath = Directory.CreateDirectory(
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "city-defence")).FullName;
        public static bool quitRequested;
        /// <summary>
        /// This only sets a flag that Host checks; in Unity, Quit ends the running player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    /// <summary>
    /// Only Escape is a real key here, while Unity's KeyCode covers the whole keyboard and the
    /// mouse.
    /// </summary>
    public enum KeyCode { None, Escape }

    /// <summary>Set by the host for one frame; the mouse position stays.</summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static readonly bool[] mouseDown = new bool[3], mouseUp = new bool[3];
        public static KeyCode keyDown;
        public static float scrollWheel;

        public static bool GetMouseButtonDown(int button) => mouseDown[button];
        public static bool GetMouseButtonUp(int button) => mouseUp[button];
        public static bool GetKeyDown(KeyCode key) => key == keyDown;
        /// <summary>
        /// Every axis except Mouse ScrollWheel reads 0, where Unity returns values for each axis
        /// set up in its Input Manager.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scrollWheel : 0;

        internal static void EndFrame()
        {
            Array.Clear(mouseDown);
            Array.Clear(mouseUp);
            keyDown = KeyCode.None;
            scrollWheel = 0;
            EventSystems.EventSystem.pointerOverUI = false;
        }
    }

    /// <summary>An orthographic camera over a screen of pixelWidth by pixelHeight.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1600, pixelHeight = 900;
        public float aspect => (float)pixelWidth / pixelHeight;

        public static Camera main => FindObjectsByType<Camera>(FindObjectsSortMode.None).FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position) => transform.position + new Vector3(
            (position.x / pixelWidth - 0.5f) * 2 * orthographicSize * aspect, (position.y / pixelHeight - 0.5f) * 2 * orthographicSize, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3((offset.x / (2 * orthographicSize * aspect) + 0.5f) * pixelWidth, (offset.y / (2 * orthographicSize) + 0.5f) * pixelHeight, offset.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
    }

    public static class Physics2D
    {
        internal static IEnumerable<Collider2D> Live() =>
            EngineLoop.components.OfType<Collider2D>().Where(c => c.enabled && c.gameObject.activeInHierarchy);

        /// <summary>A live collider on a layer in the mask whose box holds the point, or null.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask) =>
            Live().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Contains(point));
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 extent => Vector2.zero;
        private Vector2 center => (Vector2)transform.position + offset;

        internal bool Contains(Vector2 point) =>
            Math.Abs(point.x - center.x) <= extent.x / 2 && Math.Abs(point.y - center.y) <= extent.y / 2;

        internal bool Overlaps(Collider2D other) =>
            Math.Abs(center.x - other.center.x) < (extent.x + other.extent.x) / 2 && Math.Abs(center.y - other.center.y) < (extent.y + other.extent.y) / 2;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 extent => size;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
    }

    public class Sprite : Object { public Sprite(string name) { this.name = name; } }
    public class Texture2D : Object { public Texture2D(string name) { this.name = name; } }
    public class AudioClip : Object { public AudioClip(string name) { this.name = name; } }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>For an overlay canvas (no camera), whose rectangle sits at its position in screen pixels.</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }

    /// <summary>Every play is recorded in played, for the host to show.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<string> played = new List<string>();
        public AudioClip clip;
        public float volume = 1;
        [NonSerialized] private bool playing, paused;

        public bool isPlaying => playing && !paused && enabled && gameObject.activeInHierarchy;

        /// <summary>
        /// Like the engine, a live source that is off or on an inactive object ignores Play. Before the
        /// scene goes live, Play stands for Play On Awake.
        /// </summary>
        public void Play()
        {
            if (gameObject.live && (!enabled || !gameObject.activeInHierarchy)) return;
            playing = true;
            paused = false;
            played.Add($"{name}: {clip?.name}");
        }

        public void Pause() => paused = true;
        public void UnPause() => paused = false;

        public void PlayOneShot(AudioClip clip)
        {
            if (enabled && gameObject.activeInHierarchy) played.Add($"{name}: {clip?.name}");
        }
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class Animator : Behaviour
    {
        [NonSerialized] public readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public AnimatorUpdateMode updateMode;

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        /// <summary>
        /// A trigger stays set until ResetTrigger is called, whereas in Unity a transition that
        /// uses the trigger clears it by itself.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
    }

    /// <summary>Public and [SerializeField] fields, as the engine serializes them; the JSON itself is System.Text.Json's.</summary>
    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions compact = Options(false), pretty = Options(true);

        public static string ToJson(object obj, bool prettyPrint) => JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, compact);

        private static JsonSerializerOptions Options(bool indented) => new JsonSerializerOptions
        {
            WriteIndented = indented,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SerializedFields } }
        };

        private static void SerializedFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            foreach (FieldInfo field in info.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (field.IsDefined(typeof(NonSerializedAttribute)) || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                JsonPropertyInfo property = info.CreateJsonPropertyInfo(field.FieldType, field.Name);
                property.Get = field.GetValue;
                property.Set = field.SetValue;
                info.Properties.Add(property);
            }
        }
    }
}

namespace UnityEngine.UI
{
    /// <summary>
    /// The value is not clamped here, where Unity's Slider keeps it between minValue and maxValue.
    /// </summary>
    public class Slider : Behaviour { public float value; }
    public class ScrollRect : Behaviour { public float verticalNormalizedPosition = 1; }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        /// <summary>Set by the host for one frame: the pointer is over a UI element.</summary>
        public static bool pointerOverUI;
        public static EventSystem current => FindAnyObjectByType<EventSystem>();
        public bool IsPointerOverGameObject() => pointerOverUI;
    }

    public class PointerEventData { }
}

namespace TMPro
{
    using UnityEngine;
    public class TextMeshProUGUI : Behaviour { public string text = ""; }
    public class TMP_Dropdown : Behaviour { public int value; }
}
