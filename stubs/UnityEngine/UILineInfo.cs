// Stand-in for UnityEngine.UILineInfo.
namespace UnityEngine
{
    public struct UILineInfo
    {
    }
}
