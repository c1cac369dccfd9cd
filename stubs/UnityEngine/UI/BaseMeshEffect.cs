// Stand-in for UnityEngine.UI.BaseMeshEffect.
namespace UnityEngine.UI
{
    public class BaseMeshEffect : MonoBehaviour
    {
    }
}
