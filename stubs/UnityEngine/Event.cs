// Stand-in for UnityEngine.Event: a GUI event; no OnGUI pass runs here, so Event.current is null, as outside OnGUI, unless the host sets one.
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
