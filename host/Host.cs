// The host: what the engine's player does for the game. It registers the scenes and the
// Resources (built in code), runs the frames, feeds the device's input from typed commands and
// prints the screen.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Drives the engine from text commands. Main reads the arguments and calls Start, which resets the
/// engine, registers the scenes once, loads the first scene and runs one frame; after that each
/// input line goes to Execute until a quit is requested or input ends. Execute turns each command
/// into input state and frames: mouse, keys, typed text and touches. Touch keeps finger positions
/// between calls so it can give deltas. Add is used by the scene builders for behaviours whose
/// GUIStyle fields must not be null.
/// </summary>
public static class Host
{
    /// <summary>
    /// Stays true across Start calls, so a later Start resets the engine but keeps the scenes and
    /// Resources registered by the first one.
    /// </summary>
    static bool ready;

    /// <summary>Registers scenes and Resources once, and starts afresh at the given scene.</summary>
    public static void Start(string scene, bool android, string prefsFile)
    {
        Engine.Reset();
        if (!ready)
        {
            Scenes.Register();
            ready = true;
        }
        Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        if (prefsFile != null) PlayerPrefs.UseFile(prefsFile);
        Engine.LoadLevel(scene);
        // One frame at once, so the scene's objects have run before the first command.
        Engine.Frame();
    }

    public static void Main(string[] args)
    {
        bool android = false;
        string prefs = null, scene = "LocStart";
        // "--android" and "--prefs FILE" are flags; any other argument names the scene, and the
        // last one given wins.
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--android") android = true;
            else if (args[i] == "--prefs") prefs = args[++i];
            else scene = args[i];
        }
        Start(scene, android, prefs);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Execute(line);
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses the same whatever the machine's locale.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // A GUI point (origin top-left) as a screen point (origin bottom-left).
    static Vector3 ScreenPoint(string x, string y) { return new Vector3(Number(x), Screen.height - Number(y), 0); }

    /// <summary>Runs one command of the host's input.</summary>
    public static void Execute(string line)
    {
        // Words split on runs of spaces; an empty line or a first word starting with # does
        // nothing.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        switch (w[0])
        {
            case "wait": Engine.Run(Number(w[1])); break;
            case "mouse": Input.mousePosition = ScreenPoint(w[1], w[2]); break;
            case "down": Input.SetMouseButton(true); break;
            case "up": Input.SetMouseButton(false); break;
            // Held for one frame, released, then two more frames so the release is seen before the
            // next command.
            case "click":
                Input.mousePosition = ScreenPoint(w[1], w[2]);
                Input.SetMouseButton(true);
                Engine.Frame();
                Input.SetMouseButton(false);
                Engine.Frame();
                Engine.Frame();
                break;
            case "key":
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                Input.SetKey(key, true);
                Engine.Frame();
                Input.SetKey(key, false);
                Engine.Frame();
                break;
            // "hold KEY SECONDS" keeps the key down for that much run time, then releases it for
            // one frame.
            case "hold":
                KeyCode held = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
                Input.SetKey(held, true);
                Engine.Run(Number(w[2]));
                Input.SetKey(held, false);
                Engine.Frame();
                break;
            case "type":
                // Takes the trimmed line after "type " whole, so inner spaces stay: "type a b"
                // gives "a b".
                GUI.Type(line.Trim().Length > 5 ? line.Trim().Substring(5) : "");
                Engine.Frame();
                break;
            case "touch":
                // "touch FINGER X Y PHASE" with a TouchPhase name such as Began or Moved.
                Touch(int.Parse(w[1]), ScreenPoint(w[2], w[3]), (TouchPhase)Enum.Parse(typeof(TouchPhase), w[4]));
                break;
            case "screen":
                foreach (string s in Engine.ScreenLines()) Engine.Print(s);
                break;
            default:
                Engine.Print("error: unknown command " + w[0]);
                break;
        }
    }

    static System.Collections.Generic.List<Touch> touches = new System.Collections.Generic.List<Touch>();
    /// <summary>
    /// Each finger's last position, kept across frames for the next delta.
    /// </summary>
    static System.Collections.Generic.Dictionary<int, Vector2> lastTouch = new System.Collections.Generic.Dictionary<int, Vector2>();
    static int touchFrame = -1;

    // Touches given before the same frame make one multi-finger frame.
    static void Touch(int finger, Vector3 point, TouchPhase phase)
    {
        // A new frame count starts a new list; touches in the same frame are added to it.
        if (touchFrame != Time.frameCount) { touches.Clear(); touchFrame = Time.frameCount; }
        Vector2 last;
        Vector2 position = new Vector2(point.x, point.y);
        // Zero on Began or for an unseen finger; else the move since its last touch, e.g. (90,200)
        // then (100,200) gives (10,0).
        Vector2 delta = phase != TouchPhase.Began && lastTouch.TryGetValue(finger, out last) ? position - last : Vector2.zero;
        lastTouch[finger] = position;
        touches.Add(new Touch { fingerId = finger, position = position, deltaPosition = delta, phase = phase });
        Input.SetTouches(touches.ToArray());
    }

    /// <summary>Sets the GUIStyle fields a behaviour leaves empty, as the engine's serializer does.</summary>
    public static T Add<T>(GameObject go) where T : MonoBehaviour
    {
        T c = go.AddComponent<T>();
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            // Fields already set by the behaviour itself are kept.
            if (f.GetValue(c) != null) continue;
            if (f.FieldType == typeof(GUIStyle)) f.SetValue(c, new GUIStyle());
            else if (f.FieldType == typeof(GUIStyleState)) f.SetValue(c, new GUIStyleState());
        }
        return c;
    }
}
