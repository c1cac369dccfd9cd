/*
 * Loads named asset bundles that are split into numbered parts, fetching each part through Unity's
 * WWW cache-or-download call and keeping the parts together under one name.
 * LoadFromCacheOrDownload starts a coroutine that loads the parts one after another and records
 * overall progress in a dictionary while it runs. When it finishes, the name moves into the loaded
 * dictionary as a wrapper on success, and the loaded event is raised whether the load succeeded or
 * failed. StopLoadingAllAssetBundles cancels running loads through the shared list of in-flight
 * requests. Loaded bundles are read with GetAssetBundle and released with UnloadAssetBundle or
 * UnloadAllAssetBundles.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;

/// <summary>
/// Event data naming the bundle whose load ended and whether it succeeded.
/// </summary>
public class AssetBundleLoadedEventArgs : EventArgs
{
    public AssetBundleLoadedEventArgs(string assetBundleName, bool succes)
    {
        this.AssetBundleName = assetBundleName;
        // Set to true only when no part reported an error.
        this.Succes = succes;
    }

    public string AssetBundleName { get; private set; }
    public bool Succes { get; private set; }
}

public class AssetBundleManager : MonoBehaviour
{
    public string assetBundleStoragePath;
    /// <summary>
    /// Suffix added after the part index on platforms other than iOS and Android.
    /// </summary>
    public string defaultAssetBundleName = string.Empty;
    public string iosAssetBundleName = "_IOS";
    public string androidAssetBundleName = "_ANDROID";

    /// <summary>
    /// Raised once per load that runs to its end, on success or failure; a load cancelled by
    /// StopLoadingAllAssetBundles does not raise it.
    /// </summary>
    public event EventHandler<AssetBundleLoadedEventArgs> onAssetBundleLoadedEvent;

    /// <summary>
    /// Names of fully loaded bundles mapped to wrappers that hold all their parts in index order.
    /// </summary>
    private Dictionary<string, AssetBundleWrapper> loadedAssetBundles = new Dictionary<string, AssetBundleWrapper>();
    /// <summary>
    /// Names currently loading mapped to overall progress from 0 to 1 across all parts.
    /// </summary>
    private Dictionary<string, float> wwwLoadFromCacheOrDownload = new Dictionary<string, float>();
    /// <summary>
    /// Requests in flight; a coroutine treats its request's absence from this list as cancellation.
    /// </summary>
    private List<WWW> downloadingWWWs = new List<WWW>();

    private string AssetBundlePath(string assetBundleName, int index)
    {
        string platformString = string.Empty;
        switch(Application.platform)
        {
            case RuntimePlatform.IPhonePlayer:
                platformString = iosAssetBundleName;
                break;
            case RuntimePlatform.Android:
                platformString = androidAssetBundleName;
                break;
            default:
                platformString = defaultAssetBundleName;
                break;
        }
        // Builds the part's file name from the name, index and platform suffix, then replaces
        // every space with %20 across the whole path. Example: storage "Bundles", name "My Level",
        // index 2 on Android gives "Bundles/My%20Level_2_ANDROID.unity3d".
        string path = string.Format("{0}/{1}_{2}{3}.unity3d", assetBundleStoragePath, assetBundleName, index.ToString(), platformString).Replace(" ", "%20");
		
        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer) {
            if (path.StartsWith("http://")) {
                path = path.Substring(7);
            }
        }

        return path;
    }

    /// <summary>
    /// Returns false at the first part not cached for this version; with zero parts, nothing is
    /// checked and it returns true.
    /// </summary>
    public bool IsAssetBundleCached(string assetBundleName, int version, int numberOfBundles)
    {
        for(int i = 0; i < numberOfBundles; i++)
        {
            if(!Caching.IsVersionCached(AssetBundlePath(assetBundleName, i), version))
            {
                return false;
            }
        }
        return true;
    }

    public bool IsAssetBundleLoaded(string assetBundleName)
    {
        return loadedAssetBundles.ContainsKey(assetBundleName);
    }

    public bool IsAssetBundleLoading(string assetBundleName)
    {
        return wwwLoadFromCacheOrDownload.ContainsKey(assetBundleName);
    }

    public float GetAssetBundleLoadProgress(string assetBundleName)
    {
        // Throws KeyNotFoundException for a name that is not loading, so check
        // IsAssetBundleLoading first.
        return wwwLoadFromCacheOrDownload[assetBundleName];
    }

    /// <summary>
    /// Returns at once; the result arrives later through onAssetBundleLoadedEvent. A name that is
    /// already loaded is ignored.
    /// </summary>
    public void LoadFromCacheOrDownload(string assetBundleName, int version, int numberOfBundles)
    {
        if (!IsAssetBundleLoaded(assetBundleName))
        {
            StartCoroutine(LoadFromCacheOrDownloadRoutine(assetBundleName, version, numberOfBundles));
        }
    }

    private System.Collections.IEnumerator LoadFromCacheOrDownloadRoutine(string assetBundleName, int version, int numberOfBundles)
    {
        string error = null;
        // Progress starts at 0; Add throws ArgumentException if this name already has an entry.
        wwwLoadFromCacheOrDownload.Add(assetBundleName, 0);
        List<AssetBundle> assetBundles = new List<AssetBundle>();
        for (int i = 0; i < numberOfBundles; i++)
        {
            // The using block disposes each part's request at the end of its iteration; the loaded
            // assetBundle is kept in the list.
            using (WWW www = WWW.LoadFromCacheOrDownload(AssetBundlePath(assetBundleName, i), version))
            {
                downloadingWWWs.Add(www);
                // Waits one frame per pass until the request finishes or is removed from the
                // in-flight list.
                while(www != null && downloadingWWWs.Contains(www) && !www.isDone)
                {
                    // Example: part i = 1 of 4 at 50% gives (1 + 0.5) / 4 = 0.375.
                    wwwLoadFromCacheOrDownload[assetBundleName] = (i + www.progress) / (float)numberOfBundles;
                    yield return null;
                }

                // A WWW removed by StopLoadingAllAssetBundles was disposed; the load ends there,
                // parts already loaded are unloaded and no event is raised.
                if(downloadingWWWs.Contains(www))
                {
                    downloadingWWWs.Remove(www);

                    if (string.IsNullOrEmpty(www.error))
                    {
                        assetBundles.Add(www.assetBundle);
                    }
                    else
                    {
                        error = www.error;
                        Debug.LogError(string.Format("[AssetBundleManager] Unable to load asset bundle {0} version {1} from {2} error: \n{3}", 
                            assetBundleName, version, AssetBundlePath(assetBundleName, i), error));
                        // The first failing part ends the load; parts already loaded are unloaded,
                        // no bundle is registered and the event reports failure.
                        assetBundles.ForEach(loadedPart => loadedPart.Unload(false));
                        break;
                    }
                }
                else
                {
                    assetBundles.ForEach(loadedPart => loadedPart.Unload(false));
                    yield break;
                }
            }
        }
        // The progress entry is removed before the event is raised, so handlers see
        // IsAssetBundleLoading as false.
        wwwLoadFromCacheOrDownload.Remove(assetBundleName);

        if (string.IsNullOrEmpty(error))
        {
            loadedAssetBundles.Add(assetBundleName, new AssetBundleWrapper(assetBundles.ToArray()));
        }

        // Success is true only if no part set an error.
        OnRaiseAssetBundleLoadedEvent(new AssetBundleLoadedEventArgs(assetBundleName, string.IsNullOrEmpty(error)));
    }
    
    /// <summary>
    /// Does nothing for a name that is not loaded; the flag is passed to every part's Unload.
    /// </summary>
    public void UnloadAssetBundle(string assetBundleName, bool unloadAllLoadedObjects)
    {
        if (IsAssetBundleLoaded(assetBundleName))
        {
            loadedAssetBundles[assetBundleName].Unload(unloadAllLoadedObjects);
            loadedAssetBundles.Remove(assetBundleName);
        }
    }

    public void UnloadAllAssetBundles(bool unloadAllLoadedObjects)
    {
        // Takes the first key on each pass; UnloadAssetBundle removes that key, so the loop ends
        // when the dictionary is empty.
        while(loadedAssetBundles.Count > 0)
        {
            UnloadAssetBundle(loadedAssetBundles.Keys.First(), unloadAllLoadedObjects);
        }
    }
    
    /// <summary>
    /// Disposes every in-flight request and clears both collections; each running coroutine notices
    /// on its next frame. Bundles already loaded stay loaded.
    /// </summary>
    public void StopLoadingAllAssetBundles()
    {
        foreach(WWW www in downloadingWWWs)
        {
            www.Dispose();
        }
        downloadingWWWs.Clear();
        wwwLoadFromCacheOrDownload.Clear();
    }

    public AssetBundleWrapper GetAssetBundle(string assetBundleName)
    {
        // Throws KeyNotFoundException if the name is not loaded.
        return loadedAssetBundles[assetBundleName];
    }

    protected virtual void OnRaiseAssetBundleLoadedEvent(AssetBundleLoadedEventArgs e)
    {
        // Copying the delegate to a local first means it cannot become null between the check and
        // the call.
        EventHandler<AssetBundleLoadedEventArgs> handler = onAssetBundleLoadedEvent;
        if (handler != null)
        {
            handler(this, e);
        }
    }
}
