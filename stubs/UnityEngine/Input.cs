// Stand-in for UnityEngine.Input.
namespace UnityEngine
{
    public static class Input
    {
    }
}
