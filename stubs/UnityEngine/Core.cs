// Stand-in for the Unity engine's Time, Input, Screen, Application, PlayerPrefs, Resources and
// Debug: what the host sets each frame, and what the scripts read and store.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, realtimeSinceStartup;
        public static float timeScale = 1;
        public static int frameCount { get { return Scene.frameCount; } }

        internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; timeScale = 1; }

        internal static void BeginFrame()
        {
            Scene.frameCount++;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            // Real time grows by the engine's frame time, not by the wall clock as in Unity.
            realtimeSinceStartup += Engine.FrameTime;
        }
    }

    /// <summary>
    /// Numbered from 0 in this order, unlike Unity's key codes (Space is 32 there), so a key stored
    /// as a number differs.
    /// </summary>
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Menu,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool mouseHeld, mouseBefore, mouseDown, mouseUp;
        static Touch[] nextTouches = new Touch[0];
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        /// <summary>Holds or releases a key (the host's input).</summary>
        public static void SetKey(KeyCode key, bool pressed) { if (pressed) held.Add(key); else held.Remove(key); }
        public static void SetMouseButton(bool pressed) { mouseHeld = pressed; }
        /// <summary>Touches for the next frame only.</summary>
        public static void SetTouches(Touch[] next) { nextTouches = next; }

        internal static void Reset()
        {
            held.Clear(); before.Clear(); down.Clear(); up.Clear();
            mouseHeld = mouseBefore = mouseDown = mouseUp = false;
            mousePosition = Vector3.zero;
            touches = nextTouches = new Touch[0];
        }

        internal static void BeginFrame()
        {
            down = new HashSet<KeyCode>(held); down.ExceptWith(before);
            up = new HashSet<KeyCode>(before); up.ExceptWith(held);
            before = new HashSet<KeyCode>(held);
            mouseDown = mouseHeld && !mouseBefore;
            mouseUp = !mouseHeld && mouseBefore;
            mouseBefore = mouseHeld;
            touches = nextTouches;
            nextTouches = new Touch[0];
        }

        internal static bool MouseUpThisFrame { get { return mouseUp; } }
        internal static bool MouseDownThisFrame { get { return mouseDown; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        /// <summary>
        /// Only button 0 is reported, unlike Unity, which also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }

    public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        public static string loadedLevelName { get { return Scene.loadedLevelName; } }
        public static void LoadLevel(string name) { Scene.pendingLevel = name; }
        /// <summary>
        /// Only prints the address, unlike Unity, which opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Engine.Print("url: " + url); }
        public static void Quit() { Engine.Print("quit"); Engine.QuitRequested = true; }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        /// <summary>Reads the stored settings from a file, and stores every change there.</summary>
        public static void UseFile(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                string[] parts = line.Split(new[] { '\t' }, 3);
                if (parts.Length < 3) continue;
                if (parts[1] == "int") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                else values[parts[0]] = parts[2];
            }
        }

        internal static void Reset() { values.Clear(); file = null; }

        static void Save()
        {
            if (file == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> p in values)
                lines.Add(p.Key + "\t" + (p.Value is int ? "int" : "string") + "\t" + p.Value);
            File.WriteAllLines(file, lines);
        }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            object v;
            return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        /// <summary>
        /// Each change rewrites the whole file named by UseFile, or is kept only for the run when
        /// none is named, unlike Unity, which writes on PlayerPrefs.Save or on quitting.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value; Save(); }
        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void DeleteKey(string key) { values.Remove(key); Save(); }
        public static void DeleteAll() { values.Clear(); Save(); }
    }

    public static class Resources
    {
        static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Registers what Load returns under a path (the host's Resources folder).</summary>
        public static void Register(string path, Object asset) { assets[path] = asset; }

        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) ? asset : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Print("log: " + message); }
    }
}
