// Stand-in for UnityEngine.Input, Event, GUI and GUIStyle: a headless player's keys and touches are made by the host, and the GUI is pressed and filled by typed commands.
namespace UnityEngine
{
    public static class Input
    {
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static Vector3 mousePosition { get { return finger == null ? Vector3.zero : finger(); } }
        static System.Func<Vector3> finger;
        static readonly System.Collections.Generic.Dictionary<KeyCode, int> pressed = new System.Collections.Generic.Dictionary<KeyCode, int>();
        static int touched = -1;
        /// <summary>The host's keyboard: the key goes down and up again during the next frame.</summary>
        public static void Press(KeyCode key) { pressed[key] = Time.frameCount + 1; }
        /// <summary>The host's touch on a thing the screen shows (its screen point, asked each frame, as the finger stays on it):
        /// the finger goes down during the next frame and up during the one after.</summary>
        public static void Touch(System.Func<Vector3> position) { finger = position; touched = Time.frameCount + 1; }
        internal static void Forget() { pressed.Clear(); touched = -1; finger = null; }
        static bool During(KeyCode key) { int frame; return pressed.TryGetValue(key, out frame) && frame == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return During(key); }
        public static bool GetKeyUp(KeyCode key) { return During(key); }
        public static bool GetMouseButton(int button) { return button == 0 && Time.frameCount == touched; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == touched; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Time.frameCount == touched + 1; }
    }

    public class Event
    {
        public static Event current { get { return new Event(); } }
        public EventType type = EventType.Layout;
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }
        public int clickCount;
    }

    public class GUIStyle
    {
        public int fontSize;
        public bool wordWrap;
    }

    public class GUISkin
    {
        public GUIStyle label = new GUIStyle();
        public GUIStyle button = new GUIStyle();
    }

    // The host calls OnGUI once a frame; the typed commands press a button by its text and fill a
    // text field by its number in the pass (GUI.Press, GUI.Fill); each pass's controls are kept in
    // Shown for the start's screen.
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color contentColor = Color.white;
        public static readonly System.Collections.Generic.List<string> Shown = new System.Collections.Generic.List<string>();
        static readonly System.Collections.Generic.List<string> next = new System.Collections.Generic.List<string>();
        static readonly System.Collections.Generic.Dictionary<int, string> typed = new System.Collections.Generic.Dictionary<int, string>();
        static string pressed;
        static int fields;

        /// <summary>The button with this text answers true in the next pass.</summary>
        public static void Press(string text) { pressed = text; }
        /// <summary>The next pass's text field number <paramref name="field"/> (from 1) answers this text.</summary>
        public static void Fill(int field, string text) { typed[field] = text; }
        internal static void Pass(System.Action onGUI)
        {
            next.Clear();
            fields = 0;
            onGUI();
            pressed = null;
            typed.Clear();
            Shown.Clear();
            Shown.AddRange(next);
        }
        internal static void Forget() { pressed = null; typed.Clear(); Shown.Clear(); }

        public static bool Button(Rect position, string text)
        {
            next.Add("button \"" + text + "\"");
            if (pressed != text) return false;
            pressed = null;
            return true;
        }
        public static void Label(Rect position, string text) { next.Add("label \"" + text + "\""); }
        public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
        public static string TextField(Rect position, string text)
        {
            int field = ++fields;
            string value;
            if (typed.TryGetValue(field, out value)) text = value;
            next.Add("field " + field + " [" + text + "]");
            return text;
        }
    }
}
