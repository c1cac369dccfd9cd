// Stand-in for UnityEngine.KeyCode.
namespace UnityEngine
{
    public enum KeyCode
    {
    }
}
