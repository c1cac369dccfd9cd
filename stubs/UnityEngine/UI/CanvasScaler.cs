// Stand-in for UnityEngine.UI.CanvasScaler: a canvas's scaling component (plain; it does not scale).
namespace UnityEngine.UI
{
    public class CanvasScaler : MonoBehaviour
    {
    }
}
