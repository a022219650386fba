// Stand-in for the Unity engine's services (Time, Input, Screen, PlayerPrefs, Application, WWW,
// JsonUtility), its physics components and its drawing calls, with only the members that src/ and
// example/ call. Drawing is not rebuilt: GUI.Label keeps its text for the host to show.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        internal static double clock;
        private static readonly Stopwatch watch = Stopwatch.StartNew();
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time => (float)clock;

        internal static void Advance(float step)
        {
            deltaTime = step * timeScale;
            clock += deltaTime;
            unscaledDeltaTime = (float)watch.Elapsed.TotalSeconds;
            watch.Restart();
        }
    }

    // One finger, read as the mouse's left button.
    public static class Input
    {
        private static bool down;
        private static bool pressed;
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) => button == 0 && down;
        public static bool GetMouseButtonDown(int button) => button == 0 && pressed;

        internal static void Touch(float? x)
        {
            pressed = x.HasValue && !down;
            down = x.HasValue;
            mousePosition = new Vector3(x ?? mousePosition.x, 0, 0);
        }
    }

    // Set by the host.
    public static class Screen
    {
        public static int width;
        public static int height;
    }

    // Kept while the process lives.
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue) => values.GetValueOrDefault(key, defaultValue);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android
    }

    public static class Application
    {
        // The host may point it at another folder.
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
    }

    // Reads a local file at once.
    public class WWW : IDisposable
    {
        public WWW(string url)
        {
            text = File.ReadAllText(url);
        }

        public bool isDone => true;
        public string text { get; }

        public void Dispose()
        {
        }
    }

    // Public fields, handed on to System.Text.Json.
    public static class JsonUtility
    {
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });

        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
        }
    }

    public class Animator : Component
    {
        public float speed = 1f;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    // A box around its object; its size is a scene setting.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics
    {
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            return Engine.Live().OfType<Collider>()
                .Where(c => (layerMask >> c.gameObject.layer & 1) == 1
                    && Engine.Overlap(Engine.Box(c, c.transform.position), (center - halfExtents, center + halfExtents)))
                .ToArray();
        }
    }

    // Its bounds are a scene setting.
    public class Renderer : Component
    {
        public Bounds bounds;
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public static class Gizmos
    {
        public static Color color;

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
        }
    }

    public static class GUI
    {
        // The last label's text, for the host to show.
        public static string label;

        public static void Label(Rect position, string text, GUIStyle style) => label = text;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public enum TextAnchor
    {
        UpperLeft
    }
}
