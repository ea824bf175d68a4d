// Stand-in for the Unity engine: time, input, saved settings, the log, quitting and gizmo lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// Only three phases exist here. Unity also has Stationary and Canceled, so Ended has a
    /// different number in this stub.
    /// </summary>
    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum KeyCode
    {
        None = 0, Escape = 27, Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow
    }

    // The start program feeds the keys and touches of one frame; they clear after it.
    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];

        public static void PressKey(KeyCode key) => keysDown.Add(key);
        public static void AddTouch(TouchPhase phase, Vector2 position) => touches.Add(new Touch { phase = phase, position = position });
        internal static void Clear() { keysDown.Clear(); touches.Clear(); }
    }

    // Kept in a file, one escaped key, kind and value a line.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string path;

        public static void Load(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (var parts in File.ReadAllLines(file).Select(l => l.Split('\t').Select(Uri.UnescapeDataString).ToArray()))
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2]) : (object)parts[2];
        }

        public static void Save()
        {
            if (path == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllLines(path, values.Select(p => string.Join("\t",
                new[] { p.Key, p.Value is int ? "int" : "string", p.Value.ToString() }.Select(Uri.EscapeDataString))));
        }

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        // Rays show only in the editor's scene view.
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }

    public static class Application
    {
        public static bool quitRequested { get; set; }
        /// <summary>
        /// Only sets a flag for the start program to read, whereas Unity's Quit closes the player.
        /// </summary>
        public static void Quit() => quitRequested = true;
    }

    public static class Gizmos
    {
        internal static readonly List<(Vector3 from, Vector3 to, Color color)> lines = new List<(Vector3, Vector3, Color)>();
        public static Color color { get; set; }
        /// <summary>
        /// Lines are only collected here, from any caller. Unity draws gizmos in the scene view,
        /// from OnDrawGizmos.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) => lines.Add((from, to, color));
    }
}
