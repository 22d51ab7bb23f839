// Stand-in for Unity's device and player services (time, input, screen, keyboard, application,
// log, player prefs, resources, audio): not Unity's code, only what the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static Touch[] current = new Touch[0];
        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return (Touch[])current.Clone(); } }
        public static int touchCount { get { return current.Length; } }

        /// <summary>Set by the host: the pointer and the fingers on the screen (screen units are world units).</summary>
        public static void Set(Vector3 mouse, params Vector2[] fingers)
        {
            mousePosition = mouse;
            current = new Touch[fingers.Length];
            for (int i = 0; i < fingers.Length; i++) current[i] = new Touch { position = fingers[i] };
        }
    }

    public class Camera : Behaviour
    {
        static Camera m_Main;
        public static Camera main
        {
            // Unity finds the enabled camera tagged MainCamera and gives null when there is none;
            // this stub builds one on first use.
            get { return m_Main ?? (m_Main = Engine.BuildAsset(() => new GameObject("Main Camera").AddComponent<Camera>())); }
        }
        /// <summary>
        /// Returns the point unchanged, where Unity projects screen pixels through the camera into
        /// world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) { return position; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes in world units; Unity's Screen.width and height are the display's int pixel
        /// counts.
        /// </summary>
        public const float width = 5.625f, height = 10f;
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public enum TouchScreenKeyboardType { Default }

    public class TouchScreenKeyboard
    {
        public static bool visible { get; internal set; }
        /// <summary>The keyboard covers the lower third of the screen, which spans y -5 to 5.</summary>
        public static Rect area
        {
            get { return visible ? new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height / 3) : new Rect(); }
        }

        /// <summary>
        /// Every argument is ignored; Unity opens the keyboard with the given text and type.
        /// </summary>
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType, bool autocorrection, bool multiline, bool secure, bool alert, string textPlaceholder)
        {
            visible = true;
            return new TouchScreenKeyboard();
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static bool runInBackground;
        /// <summary>
        /// Always Linux here; Unity reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string version
        {
            get { return typeof(Application).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion; }
        }

        /// <summary>The phone would open the URL: it is printed instead.</summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("open " + url); }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            Console.Error.WriteLine(type + ": " + message + (type == LogType.Exception ? "\n" + stackTrace : string.Empty));
            LogCallback callback = logMessageReceived;
            if (callback != null) callback(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(Text(message), string.Empty, LogType.Log); }
        public static void LogWarning(object message) { Application.Log(Text(message), string.Empty, LogType.Warning); }
        public static void LogError(object message) { Application.Log(Text(message), string.Empty, LogType.Error); }
        public static void LogException(Exception e) { Application.Log(e.GetType().Name + ": " + e.Message, e.StackTrace, LogType.Exception); }
        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }

    /// <summary>Kept in the file named by the environment variable PLAYERPREFS (else a per-user file),
    /// one entry a line: key, int or string, value, separated by tabs.</summary>
    public static class PlayerPrefs
    {
        static string loadedFrom;
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS");
                if (!string.IsNullOrEmpty(path)) return path;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity-playerprefs.txt");
            }
        }

        static Dictionary<string, object> Values()
        {
            string path = FilePath;
            if (path == loadedFrom) return values;
            loadedFrom = path;
            values.Clear();
            if (!File.Exists(path)) return values;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split('\t');
                if (parts.Length < 3) continue;
                string value = string.Join("\t", parts, 2, parts.Length - 2).Replace("\\n", "\n").Replace("\\\\", "\\");
                values[parts[0]] = parts[1] == "int" ? (object)int.Parse(value, CultureInfo.InvariantCulture) : value;
            }
            return values;
        }

        public static string GetString(string key)
        {
            object v;
            return Values().TryGetValue(key, out v) && v is string ? (string)v : string.Empty;
        }

        public static int GetInt(string key)
        {
            object v;
            return Values().TryGetValue(key, out v) && v is int ? (int)v : 0;
        }

        /// <summary>
        /// Each set writes the whole file at once, while Unity keeps changes in memory until Save
        /// or quit.
        /// </summary>
        public static void SetString(string key, string value) { Values()[key] = value ?? string.Empty; Save(); }
        public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
        public static void DeleteAll() { Values().Clear(); Save(); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in Values())
            {
                string value = pair.Value is int ? ((int)pair.Value).ToString(CultureInfo.InvariantCulture)
                    : ((string)pair.Value).Replace("\\", "\\\\").Replace("\n", "\\n");
                lines.Add(pair.Key + "\t" + (pair.Value is int ? "int" : "string") + "\t" + value);
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(dir);
            File.WriteAllLines(FilePath, lines);
        }
    }

    /// <summary>An asset the host registered under the path, else a PNG under Resources/ beside the game.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string key = typeof(T).Name + ":" + path;
            Object asset;
            if (Engine.resources.TryGetValue(path, out asset) && asset is T) return (T)asset;
            if (Engine.resources.TryGetValue(key, out asset)) return (T)asset;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
            if (!File.Exists(file) || typeof(T) != typeof(Texture2D) && typeof(T) != typeof(Sprite)) return null;
            byte[] head = new byte[24];
            // Only the PNG header's width and height are read (the IHDR fields at bytes 16 and
            // 20); Unity loads the full image.
            using (FileStream s = File.OpenRead(file)) s.ReadExactly(head, 0, head.Length);
            Texture2D texture = new Texture2D(BigEndian(head, 16), BigEndian(head, 20));
            texture.name = Path.GetFileName(path);
            asset = typeof(T) == typeof(Sprite)
                ? (Object)Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f))
                : texture;
            asset.name = texture.name;
            Engine.resources[key] = asset;
            return (T)asset;
        }

        static int BigEndian(byte[] b, int at) { return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3]; }
    }

    public sealed class AudioClip : Object
    {
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name };
        }
    }

    /// <summary>Playing prints the clip's name, as the phone would sound it.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        public bool loop;
        public bool isPlaying { get; private set; }

        void OnEnable()
        {
            if (playOnAwake && clip != null && !isPlaying) Play();
        }

        public void Play()
        {
            // A clip that does not loop counts as finished at once, while in Unity isPlaying stays
            // true until the clip ends.
            isPlaying = loop;
            Console.Out.WriteLine("sound " + (clip == null ? "none" : clip.name));
        }

        public void Stop() { isPlaying = false; }
    }
}
