// Stand-in for the Unity engine's immediate-mode GUI: each control records what it draws (kind,
// screen rect, text or texture) and answers this frame's click or typing; windows and scroll
// views shift their contents. Also GUIStyle, GUISkin, Texture, Texture2D and Font.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public class Texture : Object
    {
        public Texture() { name = "texture"; }
        public Texture(string name) { this.name = name; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(string name) : base(name) { }
    }

    public class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    [System.Serializable]
    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor = Color.black;
    }

    [System.Serializable]
    public class GUIStyle
    {
        public GUIStyleState normal = new GUIStyleState();
        public Font font;
        public TextAnchor alignment;
        public RectOffset padding = new RectOffset();
    }

    public class GUISkin : Object { }

    public static class GUI
    {
        public delegate void WindowFunction(int id);

        public static int depth;
        internal static List<string> records = new List<string>(), lastRecords = new List<string>();
        static List<Rect> windows = new List<Rect>(), lastWindows = new List<Rect>();
        static Stack<Rect> clips = new Stack<Rect>();
        static Vector2 offset;
        static int windowLevel, fieldIndex, focusedField = -1;
        static bool clicked, consumed;
        static Vector2 point;
        static string typed;

        /// <summary>Text typed into the focused text field, taken by the next frame.</summary>
        public static void Type(string text) { typed = text; }

        internal static void Reset()
        {
            records.Clear(); lastRecords.Clear(); windows.Clear(); lastWindows.Clear();
            focusedField = -1; typed = null;
        }

        internal static void BeginFrame()
        {
            records = new List<string>();
            lastWindows = windows;
            windows = new List<Rect>();
            clips.Clear();
            offset = Vector2.zero;
            windowLevel = 0;
            fieldIndex = 0;
            clicked = Input.MouseUpThisFrame;
            consumed = false;
            point = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
        }

        internal static void EndFrame()
        {
            lastRecords = records;
            typed = null;
        }

        static Rect ToScreen(Rect r) { return new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height); }

        // True when the point under the mouse is in the control, inside the clip and not behind a window.
        static bool Under(Rect screen)
        {
            if (!screen.Contains(point)) return false;
            foreach (Rect clip in clips) if (!clip.Contains(point)) return false;
            if (windowLevel == 0) foreach (Rect w in lastWindows) if (w.Contains(point)) return false;
            return true;
        }

        static bool Click(Rect screen)
        {
            if (!clicked || consumed || !Under(screen)) return false;
            consumed = true;
            return true;
        }

        static string Format(Rect r)
        {
            return string.Format(CultureInfo.InvariantCulture, "({0},{1},{2},{3})", Mathf.RoundToInt(r.x), Mathf.RoundToInt(r.y), Mathf.RoundToInt(r.width), Mathf.RoundToInt(r.height));
        }

        static string Show(string text) { return "\"" + (text ?? "").Replace("\n", "\\n") + "\""; }
        static string Show(Texture t) { return t ? "[" + t.name + "]" : "[none]"; }

        static void Record(string kind, Rect screen, string what) { records.Add(kind + " " + Format(screen) + " " + what); }

        public static bool Button(Rect position, string text) { return Button(position, text, null); }
        /// <summary>
        /// The style argument is ignored, though Unity draws the button with it. A click here is
        /// any mouse release inside the rect that no earlier control took. Unity also requires the
        /// press to have started on the button.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style)
        {
            Rect s = ToScreen(position);
            Record("button", s, Show(text));
            return Click(s);
        }
        public static bool Button(Rect position, Texture image)
        {
            Rect s = ToScreen(position);
            Record("button", s, Show(image));
            return Click(s);
        }

        public static void Label(Rect position, string text) { Label(position, text, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", ToScreen(position), Show(text)); }

        public static void Box(Rect position, string text) { Box(position, text, null); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("box", ToScreen(position), Show(text)); }
        public static void Box(Rect position, Texture image, GUIStyle style) { Record("box", ToScreen(position), Show(image)); }

        public static void DrawTexture(Rect position, Texture image) { Record("texture", ToScreen(position), Show(image)); }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            Rect s = ToScreen(position);
            // The value moves only on the frame the left button goes down inside the slider.
            // Unity's slider keeps following the mouse while it is dragged. The slider and thumb
            // styles are ignored.
            if (Input.GetMouseButton(0) && Input.MouseDownThisFrame && !consumed && Under(s))
            {
                consumed = true;
                value = leftValue + Mathf.Clamp01((point.x - s.x) / s.width) * (rightValue - leftValue);
            }
            Record("slider", s, value.ToString("0.###", CultureInfo.InvariantCulture));
            return value;
        }

        public static int Toolbar(Rect position, int selected, Texture[] images, GUIStyle style)
        {
            Rect s = ToScreen(position);
            if (images.Length > 0 && Click(s))
                selected = Mathf.Clamp((int)((point.x - s.x) / (s.width / images.Length)), 0, images.Length - 1);
            Record("toolbar", s, "selected " + selected + " of " + images.Length + " " + Show(images.Length > selected ? images[selected] : null));
            return selected;
        }

        public static string TextField(Rect position, string text)
        {
            Rect s = ToScreen(position);
            int index = fieldIndex++;
            if (Click(s)) focusedField = index;
            // The whole string given to Type replaces the focused field's text at once, where
            // Unity edits the text key by key.
            if (focusedField == index && typed != null) { text = typed; typed = null; }
            Record("textfield", s, Show(text));
            return text;
        }

        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return Window(id, clientRect, func, text, null); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
        {
            Rect s = ToScreen(clientRect);
            Record("window", s, Show(text));
            windows.Add(s);
            Vector2 before = offset;
            offset = new Vector2(s.x, s.y);
            clips.Push(s);
            windowLevel++;
            func(id);
            windowLevel--;
            clips.Pop();
            offset = before;
            if (windowLevel == 0 && clicked && !consumed && s.Contains(point)) consumed = true;
            return clientRect;
        }

        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            // No scrollbars are drawn and the mouse wheel does nothing here. Unity adds scrollbars
            // when viewRect is larger than position and scrolls with the wheel.
            Rect s = ToScreen(position);
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
            clips.Push(s);
            offsets.Push(offset);
            offset = new Vector2(s.x - scrollPosition.x, s.y - scrollPosition.y);
            return scrollPosition;
        }

        static Stack<Vector2> offsets = new Stack<Vector2>();

        public static void EndScrollView()
        {
            clips.Pop();
            offset = offsets.Pop();
        }
    }
}
