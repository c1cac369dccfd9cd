// Stand-in for UnityEngine.Event: a GUI event. OnGUI runs once for each key, button or mouse button that goes down or up in a frame, with that event (and the mouse position) as Event.current; there is no layout or repaint pass, and Event.current is null outside OnGUI.
namespace UnityEngine
{
    public class Event
    {
        public static Event current { get; internal set; }

        public EventType type { get; set; }

        /// <summary>Where the mouse is, in GUI coordinates (origin at the top left).</summary>
        public Vector2 mousePosition { get; set; }

        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }

        public bool isMouse
        {
            get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseMove || type == EventType.MouseDrag; }
        }

        internal static void Reset() { current = null; }
    }
}
