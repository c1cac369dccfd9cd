// Stand-in for UnityEngine.AssetBundleManifest: plain; the bundle names and dependencies something gave it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundleManifest : Object
    {
        internal readonly Dictionary<string, string[]> dependencies = new Dictionary<string, string[]>();
        internal string[] bundlesWithVariant = new string[0];

        public string[] GetAllDependencies(string assetBundleName)
        {
            string[] found;
            return dependencies.TryGetValue(assetBundleName, out found) ? found : new string[0];
        }

        public string[] GetAllAssetBundlesWithVariant() { return bundlesWithVariant; }
    }
}
