/*
 * Groups the parts of one bundle so a caller can load an asset by name without knowing which part
 * holds it, and can unload every part together.
 */
using System;
using UnityEngine;

public class AssetBundleWrapper {

    private AssetBundle[] bundles;

    public AssetBundleWrapper(AssetBundle[] bundles)
    {
        this.bundles = bundles;
    }

    /// <summary>
    /// Searches the parts in array order and loads from the first that contains the name; returns
    /// null if no part does.
    /// </summary>
    public UnityEngine.Object Load(string name, Type type)
    {
        foreach(AssetBundle bundle in bundles)
        {
            if(bundle.Contains(name))
            {
                return bundle.LoadAsset(name, type);
            }
        }
        return null;
    }

    /// <summary>
    /// Uses the same search as Load but returns an asynchronous request, or null when no part has
    /// the name.
    /// </summary>
    public AssetBundleRequest LoadAsync(string name, Type type)
    {
        foreach (AssetBundle bundle in bundles)
        {
            if (bundle.Contains(name))
            {
                return bundle.LoadAssetAsync(name, type);
            }
        }
        return null;
    }

    public void Unload(bool unloadAllLoadedObjects)
    {
        foreach (AssetBundle bundle in bundles)
        {
            bundle.Unload(unloadAllLoadedObjects);
        }
    }
}
