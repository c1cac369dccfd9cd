// Stand-in for UnityEngine.Cursor.
namespace UnityEngine
{
    public static class Cursor
    {
    }
}
