// Stand-in for UnityEngine.Event: a GUI event. OnGUI runs once for each key, button or mouse button that goes down or up in a frame, with that event as Event.current; there is no layout or repaint pass, and Event.current is null outside OnGUI.
namespace UnityEngine
{
    public class Event
    {
        public static Event current { get; internal set; }

        public EventType type { get; set; }

        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

        public bool isMouse
        {
            get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; }
        }

        internal static void Reset() { current = null; }
    }
}
