// Stand-in for Unity's value types and static services (UnityEngine): vectors, colours, maths,
// random numbers, resources, saved preferences, the application, input, screen and log.
// Only the members that the game and the start call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Imitates UnityEngine's value types and static services in plain .NET. Resources and
    /// PlayerPrefs come from files beside the program, and input, scene changes and quitting go
    /// through static fields that other code sets and reads.
    /// </summary>
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }

        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public struct Color32
    {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static int Abs(int value) { return Math.Abs(value); }

        public static int FloorToInt(float f) { return (int)Math.Floor(f); }

        public static float Sin(float f) { return (float)Math.Sin(f); }

        public static float Cos(float f) { return (float)Math.Cos(f); }
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) { random = new System.Random(seed); }

        /// <summary>The maximum is excluded.</summary>
        public static int Range(int min, int max) { return random.Next(min, max); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>A text file from the Resources folder beside the program; null where there is none.</summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { text = File.ReadAllText(file) } : null;
        }
    }

    /// <summary>Kept in a file beside the program, so they last between runs.</summary>
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
        static Dictionary<string, string> prefs;

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (prefs == null)
                    prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1])
                        : new Dictionary<string, string>();
                return prefs;
            }
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Prefs.TryGetValue("int " + key, out string v) ? int.Parse(v) : defaultValue;
        }

        /// <summary>
        /// Every Set rewrites the whole file at once, unlike Unity, which writes PlayerPrefs to
        /// disk only on PlayerPrefs.Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Set("int " + key, value.ToString()); }

        public static string GetString(string key, string defaultValue)
        {
            return Prefs.TryGetValue("string " + key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { Set("string " + key, value); }

        public static void DeleteAll()
        {
            Prefs.Clear();
            File.Delete(file);
        }

        static void Set(string key, string value)
        {
            Prefs[key] = value;
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public enum SystemLanguage { English, German, Russian, Ukrainian, Unknown }

    public static class Application
    {
        /// <summary>From the system's language (LANG).</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("ru")) return SystemLanguage.Russian;
                if (lang.StartsWith("uk")) return SystemLanguage.Ukrainian;
                if (lang.StartsWith("en")) return SystemLanguage.English;
                if (lang.StartsWith("de")) return SystemLanguage.German;
                return SystemLanguage.Unknown;
            }
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(string name) { Engine.next = name; }

        public static void Quit() { Engine.quit = true; }

        /// <summary>
        /// Only logs the address, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Opens " + url); }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static bool down, held, up, escape;
        internal static Vector3 position;

        public static Vector3 mousePosition { get { return position; } }

        /// <summary>
        /// The button name is ignored here, so every button reads the same flags, unlike Unity,
        /// which checks the named button.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return down; }

        public static bool GetButton(string buttonName) { return held; }

        public static bool GetButtonUp(string buttonName) { return up; }

        public static bool GetKeyDown(KeyCode key) { return key == KeyCode.Escape && escape; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}
