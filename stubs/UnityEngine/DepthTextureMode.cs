// Stand-in for UnityEngine.DepthTextureMode.
namespace UnityEngine
{
    public enum DepthTextureMode
    {
    }
}
