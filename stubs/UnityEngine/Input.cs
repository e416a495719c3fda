// Stand-in for UnityEngine.Input, Event, GUI and GUIStyle: a headless player's keys are pressed by the host; it has no touches or drawn GUI.
namespace UnityEngine
{
    public static class Input
    {
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        static readonly System.Collections.Generic.Dictionary<KeyCode, int> pressed = new System.Collections.Generic.Dictionary<KeyCode, int>();
        /// <summary>The host's keyboard: the key goes down and up again during the next frame.</summary>
        public static void Press(KeyCode key) { pressed[key] = Time.frameCount + 1; }
        internal static void Forget() { pressed.Clear(); }
        static bool During(KeyCode key) { int frame; return pressed.TryGetValue(key, out frame) && frame == Time.frameCount; }
        public static bool GetKey(KeyCode key) { return During(key); }
        public static bool GetKeyUp(KeyCode key) { return During(key); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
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

    // OnGUI is not called by this host; these answer as an untouched GUI would
    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        public static Color contentColor = Color.white;
        public static bool Button(Rect position, string text) { return false; }
        public static void Label(Rect position, string text) { }
        public static void Label(Rect position, string text, GUIStyle style) { }
        public static string TextField(Rect position, string text) { return text; }
    }
}
