// Stand-in for UnityEngine.GUISkin.
namespace UnityEngine
{
    public class GUISkin : Object
    {
    }
}
