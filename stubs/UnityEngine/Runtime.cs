// Stand-in for the Unity engine's runtime services (UnityEngine, UnityEngine.SceneManagement),
// written for this project: time, input set by the host, the application, the log, PlayerPrefs in
// a file, JsonUtility over System.Text.Json, the screen, the camera, scenes, Ping and WWW.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly List<Touch> list = new List<Touch>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Touch[] touches { get { return list.ToArray(); } }
        public static int touchCount { get { return list.Count; } }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
    }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }
    public enum LogType { Error, Log, Exception }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static string persistentDataPath { get; internal set; } = ".";
        /// <summary>
        /// Always reports Android, unlike Unity, which reports the platform the player runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; }

        public static void Quit() { Engine.Quit(); }

        public static void OpenURL(string url) { System.Console.WriteLine("OpenURL " + url); }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            System.Console.WriteLine(message);
            logMessageReceived?.Invoke(message, stackTrace, type);
        }

        internal static void ClearLog() { logMessageReceived = null; }
    }

    public static class Debug
    {
        public static bool developerConsoleVisible { get; set; }
        public static void Log(object message) { Application.Log(message.ToString(), "", LogType.Log); }
        public static void LogError(object message) { Application.Log(message.ToString(), "", LogType.Error); }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        static Dictionary<string, int> Values()
        {
            if (values == null)
            {
                try { values = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(FilePath)); }
                catch (Exception) { values = new Dictionary<string, int>(); }
            }
            return values;
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values().TryGetValue(key, out int v) ? v : defaultValue;
        }

        /// <summary>
        /// Each set and delete rewrites the file at once, unlike Unity, which writes PlayerPrefs on
        /// quit or on PlayerPrefs.Save.
        /// </summary>
        public static void SetInt(string key, int value) { Values()[key] = value; Save(); }

        public static void DeleteAll() { Values().Clear(); Save(); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920, unlike Unity, which gives the current screen or window size.
        /// </summary>
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public static Camera main
        {
            get { return GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>(); }
        }
    }

    /// <summary>An ICMP echo through .NET, sent in the constructor with a 1 s timeout.</summary>
    public class Ping
    {
        public bool isDone { get; private set; }
        public int time { get; private set; } = -1;

        /// <summary>
        /// The echo is sent and awaited inside the constructor, so isDone is already true on
        /// return, unlike Unity, whose Ping finishes in the background and is polled.
        /// </summary>
        public Ping(string address)
        {
            try
            {
                using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                {
                    System.Diagnostics.Stopwatch watch = System.Diagnostics.Stopwatch.StartNew();
                    System.Net.NetworkInformation.PingReply reply = ping.Send(address, 1000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success)
                    {
                        time = Math.Max(1, (int)Math.Ceiling(watch.Elapsed.TotalMilliseconds));
                    }
                }
            }
            catch (Exception) { time = -1; }
            isDone = true;
        }
    }

    public static class WWW
    {
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) { Engine.LoadScene(sceneName); }

        public static void LoadSceneAsync(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
