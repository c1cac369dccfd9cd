// Stand-in for UnityEngine.AssetBundleRequest.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
    }
}
