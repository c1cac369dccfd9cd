// Stand-in for UnityEngine.GL.
namespace UnityEngine
{
    public static class GL
    {
    }
}
