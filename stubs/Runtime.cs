// Stand-in for Unity's runtime services (UnityEngine): Time, Input, PlayerPrefs (kept in a text
// file in the working directory), Debug, Application.LoadLevel, Camera and silent audio.
// Not Unity: a plain replacement that lets the scripts run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale = 1;
    }

    public enum KeyCode { H, X }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>The keyboard: a key pressed reads as down for the next frame only.</summary>
        public static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown && held.Add(key)) pressed.Add(key);
            if (!isDown) held.Remove(key);
        }
        internal static void BeginFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }
        internal static void Clear()
        {
            held.Clear();
            pressed.Clear();
            down.Clear();
        }
    }

    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.txt";
        static Dictionary<string, string> prefs;
        static Dictionary<string, string> Prefs => prefs ??= File.Exists(FileName)
            ? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
            : new Dictionary<string, string>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) =>
            Prefs.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) =>
            Prefs.TryGetValue(key, out string v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : defaultValue;
        public static void SetInt(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public static void DeleteAll()
        {
            Prefs.Clear();
            Save();
        }
        static void Set(string key, string value)
        {
            Prefs[key] = value;
            // Each set writes the file at once; Unity saves PlayerPrefs on quit or on
            // PlayerPrefs.Save.
            Save();
        }
        static void Save() => File.WriteAllLines(FileName, Prefs.Select(p => p.Key + "\t" + p.Value));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
        public static void DrawRay(Vector3 start, Vector3 dir) => Console.Error.WriteLine("ray " + start + " " + dir);
    }

    public static class Application
    {
        static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
        /// <summary>What the engine's build settings hold: the builder of each scene.</summary>
        public static void RegisterLevel(int index, Action build) => levels[index] = build;
        /// <summary>
        /// An index never registered throws KeyNotFoundException here; Unity logs an error instead.
        /// </summary>
        public static void LoadLevel(int index) => Engine.Load(levels[index]);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed screen size; Unity uses the camera's real pixel size.
        /// </summary>
        public const float ScreenWidth = 1280, ScreenHeight = 720;
        public float fieldOfView = 60;
        /// <summary>
        /// Any camera found, not the one tagged MainCamera as in Unity.
        /// </summary>
        public static Camera main => FindObjectOfType<Camera>();

        // A plain perspective projection; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = ScreenHeight / 2 / MathF.Tan(fieldOfView * MathF.PI / 360);
            return new Vector3(ScreenWidth / 2 + p.x / p.z * focal, ScreenHeight / 2 + p.y / p.z * focal, p.z);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour { }
}
