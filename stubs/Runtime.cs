// Stand-in for the Unity engine: time, screen, input, GUI events, logging, application, resources,
// sound, renderers, materials, shaders, cameras and particles.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        internal static float deltaTimeField;
        static float timeScaleField = 1;
        /// <summary>In FixedUpdate, the fixed step; elsewhere the frame's scaled time.</summary>
        public static float deltaTime => Engine.inFixedStep ? fixedDeltaTime : deltaTimeField;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)Engine.time;
        public static float timeScale { get => timeScaleField; set => timeScaleField = Math.Max(0, value); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080, unlike Unity, which reports the size of the actual window or
        /// screen.
        /// </summary>
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum KeyCode
    {
        None = 0, Plus = 43, Minus = 45,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadMinus = 269, KeypadPlus = 270, UpArrow = 273, DownArrow = 274
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only button 0 is tracked, so any other button always reads false, unlike Unity, where 1
        /// and 2 report the right and middle buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>Host side: presses the (left) mouse button or a finger at a screen point.</summary>
        public static void Press(float x, float y) { mousePosition = new Vector3(x, y, 0); mouseHeld = mouseDown = true; }
        /// <summary>Host side: moves the mouse or the finger.</summary>
        public static void Move(float x, float y) => mousePosition = new Vector3(x, y, 0);
        /// <summary>Host side: lets go of the mouse button or lifts the finger.</summary>
        public static void Release() { if (mouseHeld) { mouseHeld = false; mouseUp = true; } }
        /// <summary>Host side: presses a key (held until KeyUp); OnGUI gets a KeyDown event.</summary>
        public static void KeyDown(KeyCode key)
        {
            if (held.Add(key)) down.Add(key);
            Engine.guiEvents.Add(new Event { type = EventType.KeyDown, keyCode = key });
        }
        /// <summary>Host side: lets go of a key; OnGUI gets a KeyUp event.</summary>
        public static void KeyUp(KeyCode key)
        {
            held.Remove(key);
            Engine.guiEvents.Add(new Event { type = EventType.KeyUp, keyCode = key });
        }

        internal static void EndFrame() { down.Clear(); mouseDown = mouseUp = false; }
        internal static void Reset() { EndFrame(); held.Clear(); mouseHeld = false; mousePosition = Vector3.zero; }
    }

    public enum EventType { KeyDown, KeyUp, Repaint }

    public class Event
    {
        public static Event current { get; internal set; }
        public EventType type { get; internal set; }
        public KeyCode keyCode { get; internal set; }
        public bool isKey => type == EventType.KeyDown || type == EventType.KeyUp;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Engine.Print("warning: " + message);
        public static void LogError(object message) => Engine.Print("error: " + message);
    }

    public static class Application
    {
        public static string persistentDataPath => Engine.DataPath;
        public static bool isPlaying => true;
        /// <summary>
        /// Only prints the address, unlike Unity, which hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("open URL: " + url);
    }

    public static class Resources
    {
        /// <summary>The prefab the scene registered under this name, else null.</summary>
        public static Object Load(string path) => Engine.Prefab(path);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        float volumeField = 1;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        /// <summary>
        /// Set by Play and never cleared, since nothing actually plays. In Unity it turns false
        /// when a non-looping clip ends or the source is stopped.
        /// </summary>
        public bool isPlaying { get; private set; }
        public float pitch { get; set; } = 1;
        public float volume { get => volumeField; set => volumeField = Mathf.Clamp01(value); }
        public void Play()
        {
            isPlaying = true;
            Engine.Print($"sound: {gameObject.name}{(clip != null ? " " + clip.name : "")} (volume {volume:F2})");
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        /// <summary>The shader of this name, when the host made one (Engine.AddShader); else null.</summary>
        public static Shader Find(string name) => Engine.shaders.Contains(name) ? new Shader { name = name } : null;
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Texture : Object { }

    public class Material : Object
    {
        Dictionary<int, float> floats = new Dictionary<int, float>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; floats = new Dictionary<int, float>(source.floats); }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int id, float value) => floats[id] = value;
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int id) => floats.TryGetValue(id, out float f) ? f : 0;
    }

    public class Renderer : Component
    {
        Material materialField;
        public bool enabled { get; set; } = true;
        /// <summary>This renderer's own material: a blank one made on first use unless one was set.</summary>
        public Material material
        {
            get => materialField ??= new Material((Shader)null);
            set => materialField = value;
        }
        internal override Object CopyObject()
        {
            var r = (Renderer)base.CopyObject();
            if (materialField != null) r.materialField = new Material(materialField);
            return r;
        }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        /// <summary>The first active, enabled camera of the scene tagged "MainCamera".</summary>
        public static Camera main => Engine.components.OfType<Camera>().FirstOrDefault(c => !c.destroyed && c.isActiveAndEnabled && c.tag == "MainCamera");

        public Ray ScreenPointToRay(Vector3 p)
        {
            float tan = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
            Vector3 local = new Vector3(nx * tan * Screen.width / Screen.height, ny * tan, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Engine.Print("particles: " + gameObject.name); }
    }
}
