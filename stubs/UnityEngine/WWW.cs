// Stand-in for UnityEngine.WWW.
namespace UnityEngine
{
    public class WWW
    {
    }
}
