// Stand-in for UnityEngine.Canvas: the settings of a UI canvas (plain; nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }

        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;

        public float planeDistance { get; set; } = 100f;

        public float scaleFactor { get; set; } = 1f;

        public float referencePixelsPerUnit { get; set; } = 100f;

        public int sortingOrder { get; set; }

        public bool pixelPerfect { get; set; }
    }
}
