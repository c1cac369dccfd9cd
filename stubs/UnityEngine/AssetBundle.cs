// Stand-in for UnityEngine.AssetBundle.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
    }
}
