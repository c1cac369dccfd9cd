// Stand-in for UnityEngine.AssetBundleRequest: an asset load from a bundle, done at once.
namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        internal AssetBundleRequest(Object asset)
        {
            this.asset = asset;
            Complete();
        }

        public Object asset { get; private set; }
    }
}
