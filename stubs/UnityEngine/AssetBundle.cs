// Stand-in for UnityEngine.AssetBundle: plain; holds the assets something gave it (when downloaded, those the host registered for its file
// name, as bundle files are not read here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        internal readonly Dictionary<string, Object> assets = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        public bool Contains(string name) { return assets.ContainsKey(name); }

        public Object LoadAsset(string name, Type type)
        {
            Object asset;
            return assets.TryGetValue(name, out asset) && type.IsInstanceOfType(asset) ? asset : null;
        }

        public AssetBundleRequest LoadAssetAsync(string name, Type type) { return new AssetBundleRequest(LoadAsset(name, type)); }

        public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object asset in assets.Values) DestroyImmediate(asset);
            assets.Clear();
            DestroyImmediate(this);
        }
    }
}
