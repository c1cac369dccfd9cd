// Stand-in for UnityEngine.UI.ScrollRect.
namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour
    {
    }
}
