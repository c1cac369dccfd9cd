// Stand-in for UnityEngine.ScaleMode.
namespace UnityEngine
{
    public enum ScaleMode
    {
    }
}
