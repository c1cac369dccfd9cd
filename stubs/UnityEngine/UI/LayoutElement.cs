// Stand-in for UnityEngine.UI.LayoutElement: the sizes it asks of its layout group (plain; -1 is unset).
namespace UnityEngine.UI
{
    public class LayoutElement : MonoBehaviour
    {
        public float minWidth { get; set; } = -1f;

        public float minHeight { get; set; } = -1f;

        public float preferredWidth { get; set; } = -1f;

        public float preferredHeight { get; set; } = -1f;
    }
}
