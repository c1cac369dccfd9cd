// Stand-in for UnityEngine.UI.Selectable.
namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
    }
}
