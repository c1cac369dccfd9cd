// Stand-in for UnityEngine.UI.ScrollRect: its content and scroll position (plain; the content is not moved).
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content { get; set; }

        public float verticalNormalizedPosition { get; set; }
    }
}
