// Stand-in for UnityEngine.UI.LayoutElement.
namespace UnityEngine.UI
{
    public class LayoutElement : MonoBehaviour
    {
    }
}
