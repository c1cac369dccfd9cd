// Stand-in for UnityEngine.AssetBundleManifest.
namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
    }
}
