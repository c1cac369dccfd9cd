// Stand-in for UnityEngine.UIVertex.
namespace UnityEngine
{
    public struct UIVertex
    {
    }
}
