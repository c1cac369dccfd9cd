// Stand-in for UnityEngine.ForceMode: how Rigidbody's AddForce calls read their force (Unity's values).
namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Impulse = 1
    }
}
