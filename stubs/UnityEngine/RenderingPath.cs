// Stand-in for UnityEngine.RenderingPath: the rendering path of a Camera.
namespace UnityEngine
{
    public enum RenderingPath
    {
        UsePlayerSettings = -1,
        Forward = 1
    }
}
