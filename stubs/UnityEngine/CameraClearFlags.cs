// Stand-in for UnityEngine.CameraClearFlags.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
    }
}
