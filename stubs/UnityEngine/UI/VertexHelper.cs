// Stand-in for UnityEngine.UI.VertexHelper.
namespace UnityEngine.UI
{
    public class VertexHelper
    {
    }
}
