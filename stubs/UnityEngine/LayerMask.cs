// Stand-in for UnityEngine.LayerMask.
namespace UnityEngine
{
    public struct LayerMask
    {
    }
}
