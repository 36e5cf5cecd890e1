// Stand-in for the Unity engine's runtime services the game's scripts call: Time, Input, Debug,
// PlayerPrefs, Application, SystemInfo, Screen, yield instructions and UnityEngine.SceneManagement.
// PlayerPrefs and Player.log live under Application.persistentDataPath (Host.persistentDataPath).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Host.time; } }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Fixed at 0.02 with no setter in this stub, unlike Unity, where Time.fixedDeltaTime can
        /// be assigned.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float maximumDeltaTime { get { return 1f / 3f; } }
        public static float timeScale = 1;
    }

    public enum TouchPhase { Began, Moved, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        internal static string keyDown;
        internal static bool mouseDown, mouseUp;
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;

        internal static void Clear() { keyDown = null; mouseDown = mouseUp = false; touches = new Touch[0]; }

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(string name) { return keyDown == name; }
        /// <summary>
        /// Buttons other than 0 always give false here and in the two methods below, unlike Unity,
        /// which also reports the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
        public static bool GetMouseButton(int button) { return button == 0 && touches.Length > 0 && !mouseUp; }
    }

    public static class Debug
    {
        static StreamWriter log;

        public static void Log(object message)
        {
            if (log == null)
            {
                Directory.CreateDirectory(Application.persistentDataPath);
                log = new StreamWriter(Path.Combine(Application.persistentDataPath, "Player.log"), true);
            }
            log.WriteLine(message);
        }

        public static void LogException(Exception e)
        {
            Log(e);
            Console.Error.WriteLine(e);
        }

        internal static void Flush() { if (log != null) log.Flush(); }
        internal static void Close() { if (log != null) log.Dispose(); log = null; }
    }

    /// <summary>Saved as lines of key, type and value in PlayerPrefs.txt; written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        string[] parts = line.Split('\t');
                        values[Unescape(parts[0])] = parts[1] == "int" ? int.Parse(parts[2]) : (object)Unescape(parts[2]);
                    }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s) { return s.Replace("\\n", "\n").Replace("\\t", "\t").Replace("\\\\", "\\"); }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"),
                values.Select(p => Escape(p.Key) + "\t" + (p.Value is int ? "int\t" + p.Value : "string\t" + Escape((string)p.Value))));
        }

        public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetString(string key, string value) { Set(key, value); }

        internal static void Unload() { values = null; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, whatever machine runs it, and isEditor is always false,
        /// unlike Unity, which reports the real platform.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static string persistentDataPath { get { return Host.persistentDataPath; } }
        public static NetworkReachability internetReachability { get { return Host.internetReachability; } }

        /// <summary>No browser or mail app here: the request is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// Fixed text in this stub, unlike Unity, which reads these from the device.
        /// </summary>
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string operatingSystem { get { return "Android OS (stand-in)"; } }
    }

    public static class Screen
    {
        public static int width { get { return Host.screenWidth; } }
        public static int height { get { return Host.screenHeight; } }
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame : YieldInstruction { }

    public class Coroutine : YieldInstruction { internal bool done; }

    public class AsyncOperation : YieldInstruction { public bool isDone { get; internal set; } }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public enum TextAnchor { UpperLeft, MiddleRight }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>Loads take effect at the end of the frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() { return Host.activeScene; }

        public static void LoadScene(string sceneName) { LoadSceneAsync(Host.IndexOf(sceneName)); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(Host.IndexOf(sceneName)); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var operation = new AsyncOperation();
            Host.RequestLoad(sceneBuildIndex, operation);
            return operation;
        }
    }
}
