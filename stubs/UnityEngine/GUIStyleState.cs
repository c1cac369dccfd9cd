// Stand-in for UnityEngine.GUIStyleState: a style's look in one state (its background), kept as given.
namespace UnityEngine
{
    public class GUIStyleState
    {
        public GUIStyleState() { }

        internal GUIStyleState(GUIStyleState other)
        {
            background = other.background;
        }

        public Texture2D background { get; set; }
    }
}
