// Stand-in for UnityEngine.CameraClearFlags: what a Camera clears before drawing.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Depth = 3
    }
}
