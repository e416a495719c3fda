// Stand-in for UnityEngine.Input, Event, GUI and GUIStyle: a headless player has no keys, touches or drawn GUI.
namespace UnityEngine
{
    public static class Input
    {
        public static IMECompositionMode imeCompositionMode { get; set; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyUp(KeyCode key) { return false; }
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
