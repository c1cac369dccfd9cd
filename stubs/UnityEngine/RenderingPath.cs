// Stand-in for UnityEngine.RenderingPath.
namespace UnityEngine
{
    public enum RenderingPath
    {
    }
}
