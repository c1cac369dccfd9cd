// Stand-in for UnityEngine.UI.CanvasScaler.
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
    }
}
