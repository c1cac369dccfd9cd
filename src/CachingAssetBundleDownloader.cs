/*
 * Queues asset bundle requests and streams them one at a time through a single FileStreamer, after
 * first streaming the AssetBundleManifest, which drives dependency and variant resolution. Each
 * request joins bundleRequests. StreamNextBundle serves the head of that queue from the
 * loadedBundles cache, or streams it after queueing any missing dependencies ahead of it.
 * OnDoneStreaming answers every queued request for the streamed bundle name, caches the bundle
 * with a reference count and moves on. Unload lowers that count and, at zero, unloads the bundle
 * and calls Unload for each of its dependencies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class CachingAssetBundleDownloader : IAssetBundleDownloader
{
    /// <summary>
    /// Shared by the manifest and every bundle download; its IsStreaming flag is what keeps
    /// downloads to one at a time.
    /// </summary>
    private readonly FileStreamer streamer = new FileStreamer();
    /// <summary>
    /// Bundles in memory, each with a reference count, looked up by bundle name after variant
    /// resolution.
    /// </summary>
    private readonly List<LoadedBundle> loadedBundles = new List<LoadedBundle>();
    /// <summary>
    /// Pending requests in order: index 0 is the request being served, and dependency requests are
    /// inserted ahead of the request that needs them.
    /// </summary>
    private readonly List<BundleRequest> bundleRequests = new List<BundleRequest>();
    /// <summary>
    /// Set once the manifest asset has loaded; the variant and dependency lookups all read it.
    /// </summary>
    private AssetBundleManifest manifest;
    /// <summary>
    /// Variant suffixes in order of preference; an empty array leaves every bundle name unchanged.
    /// </summary>
    private string[] variants = new string[0];

    public CachingAssetBundleDownloader(string manifestFileURL, bool manifestFromLocalFile)
    {
        // This class disposes WWW results itself, once after the manifest asset is read and again
        // after each successful bundle stream.
        streamer.ShouldDisposeWWW = false;

        FileStreamer.DoneStreaming onDoneStreamingManifest = (fileStreamer, success, streamingResult, url) =>
            {
                if (success)
                {
                    // The manifest is an asset inside the streamed bundle and is read
                    // asynchronously.
                    AssetBundleRequest loadOperation = streamingResult.assetBundle.LoadAssetAsync<AssetBundleManifest>("AssetBundleManifest");

                    // Polled action: it returns true to be polled again while the load is pending,
                    // and false once the manifest is stored.
                    UpdateAction.AddAction(() =>
                        {
                            if (loadOperation.isDone)
                            {
                                manifest = loadOperation.asset as AssetBundleManifest;
                                // The bundle was only needed to read the manifest, so its WWW is
                                // released once that load is done.
                                streamingResult.Dispose();

                                // Starts any requests that were queued while the manifest was
                                // loading.
                                StreamNextBundle();

                                Logger.Log("Loaded asset bundle manifest: " + manifest, Logger.ELogLevel.Verbose);

                                return false;
                            }

                            return true;
                        });
                }
                else
                {
                    Debug.LogError("[CachingAssetBundleDownloader] Could not load manifest at "
                                         + manifestFileURL + ": "
                                         + (streamingResult != null ? streamingResult.error : string.Empty));
                    // The manifest is still null here, so this call fails and clears every request
                    // queued so far.
                    StreamNextBundle();
                }
            };

        Debug.Log("Loading asset bundle manifest: " + manifestFileURL);

        if (manifestFromLocalFile)
        {
            streamer.StreamLocalFileByURL(manifestFileURL, onDoneStreamingManifest);
        }
        else
        {
            streamer.StreamFileByURL(manifestFileURL, onDoneStreamingManifest);
        }
    }

    /// <summary>
    /// Static, so tickets are unique across all downloader instances; the post-increment makes the
    /// first ticket 0.
    /// </summary>
    private static long maxRequestTicket = 0;

    private static long GetNewRequestTicket()
    {
        return maxRequestTicket++;
    }

    public string[] Variants
    {
        get { return variants; }
        set { variants = value; }
    }

    /// <summary>
    /// Returns a ticket for RemoveRequest. The callback may run before this returns, if the bundle
    /// is already cached or the manifest is null.
    /// </summary>
    public long LoadFromFile(string url, Action<bool, AssetBundle> callback)
    {
        long ticket = GetNewRequestTicket();
        bundleRequests.Add(new BundleRequest(url, true, callback, ticket));
        StreamNextBundle();
        return ticket;
    }

    /// <summary>
    /// Like LoadFromFile, but streams from a remote URL and passes version to the streamer.
    /// </summary>
    public long LoadFromCacheOrDownload(string url, int version, Action<bool, AssetBundle> callback)
    {
        long ticket = GetNewRequestTicket();
        bundleRequests.Add(new BundleRequest(url, false, callback, ticket, version));
        StreamNextBundle();
        return ticket;
    }

    /// <summary>
    /// Resolves url to a bundle name with the current Variants; if no cached bundle has that name,
    /// nothing happens.
    /// </summary>
    public void Unload(string url)
    {
        string assetBundleName = GetAssetBundleName(GetVariantURL(url));

        LoadedBundle bundle = GetCachedBundle(assetBundleName);

        if (bundle != null)
        {
            // A reference is held for each caller request answered with this bundle and for each
            // dependent bundle loaded after it; each call drops one.
            bundle.ReferenceCount--;
            if (bundle.ReferenceCount <= 0)
            {
                // Unload(true) also destroys assets already taken from the bundle.
                bundle.Bundle.Unload(true);
                loadedBundles.RemoveAll(loadedBundle => loadedBundle.BundleName == assetBundleName);

                // Unload dependencies
                string variantURL = GetVariantURL(url);
                string variantBundleName = GetAssetBundleName(variantURL);
                // Each listed dependency, direct or indirect, gets one Unload call and is only
                // unloaded itself when its own count reaches zero.
                string[] dependencies = manifest.GetAllDependencies(variantBundleName);
                for (int i = 0; i < dependencies.Length; ++i)
                {
                    string dependencyName = dependencies[i];
                    // Builds dependency URLs the same way StreamNextBundle does: this bundle's
                    // base path plus the variant-resolved dependency name.
                    Unload(GetBaseURL(variantURL) + GetVariantName(dependencyName));
                }
            }
        }
    }

    /// <summary>
    /// Drops only the queued request with this ticket. An unknown ticket is ignored, and a stream
    /// already started for that bundle is not stopped.
    /// </summary>
    public void RemoveRequest(long ticket)
    {
        BundleRequest bundleRequest = bundleRequests.Find(r => r.RequestTicket == ticket);
        if (bundleRequest != null)
        {
            bundleRequests.Remove(bundleRequest);
        }
    }

    private void StreamNextBundle()
    {
        // One stream at a time; OnDoneStreaming calls back here when the current stream ends.
        if (streamer.IsStreaming)
        {
            return;
        }

        if (bundleRequests.Count <= 0)
        {
            return;
        }

        // Reached when the manifest failed or has not finished loading; every queued request is
        // answered with failure and the queue is emptied.
        if (manifest == null)
        {
            for (int i = 0; i < bundleRequests.Count; ++i)
            {
                bundleRequests[i].Callback(false, null);
            }
            bundleRequests.Clear();
            Logger.Log(
                string.Format("Can't StreamNextBundle() because the manifest failed to load"),
                Logger.ELogLevel.Normal);
            return;
        }

        BundleRequest nextBundleRequest = bundleRequests[0];
        string url = GetVariantURL(nextBundleRequest.URL);
        string assetBundleName = GetAssetBundleName(url);

        // A cached bundle skips streaming: it gains a reference, the request is answered at once,
        // and the next request is tried.
        LoadedBundle alreadyLoadedBundle = GetCachedBundle(url);

        if (alreadyLoadedBundle != null)
        {
            bundleRequests.RemoveAt(0);
            alreadyLoadedBundle.ReferenceCount++;
            nextBundleRequest.Callback(true, alreadyLoadedBundle.Bundle);
            StreamNextBundle();
            return;
        }

        string[] dependencies = manifest.GetAllDependencies(assetBundleName);
        // Loaded dependencies gain their reference only on the pass that streams the bundle itself,
        // once no dependency is missing, so they are counted once.
        bool allDependenciesLoaded = Array.TrueForAll(dependencies, dependency => GetCachedBundleByName(GetVariantName(dependency)) != null);

        // Each missing dependency is inserted at the head and becomes the one streamed, so the
        // last missing one is fetched first. Example: A needs B and C, which have no dependencies
        // of their own and are not cached. The queue becomes C, B, A and C streams. Later passes
        // stream B, then A, and that last pass adds one reference each to B and C.
        for (int i = 0; i < dependencies.Length; ++i)
        {
            string dependencyName = GetVariantName(dependencies[i]);

            var alreadyLoadedDependency = GetCachedBundleByName(dependencyName);

            if (alreadyLoadedDependency != null)
            {
                if (allDependenciesLoaded)
                    alreadyLoadedDependency.ReferenceCount++;
            }
            else
            {
                // Internal request with an empty callback, version 0 and no reference of its own,
                // so the dependency's count comes only from its dependents or from caller requests
                // for it.
                var dependencyRequest = new BundleRequest(GetBaseURL(url) + dependencyName, nextBundleRequest.IsLocalURL, (success, bundle) =>
                    {
                    }, GetNewRequestTicket(), 0, false);

                bundleRequests.Insert(0, dependencyRequest);

                nextBundleRequest = dependencyRequest;
            }
        }

        // nextBundleRequest is now the head of the queue, which is what OnDoneStreaming reads to
        // know which bundle finished.
        if (nextBundleRequest.IsLocalURL)
        {
            streamer.StreamLocalFileByURL(GetVariantURL(nextBundleRequest.URL), OnDoneStreaming);
        }
        else
        {
            streamer.StreamFileByURL(GetVariantURL(nextBundleRequest.URL), OnDoneStreaming, true, nextBundleRequest.Version);
        }
    }

    /// <summary>
    /// Every queued request whose resolved name matches the streamed bundle gets the same result
    /// and leaves the queue, so duplicate requests share one download.
    /// </summary>
    private void OnDoneStreaming(FileStreamer streamer, bool success, WWW streamingResult, string url)
    {
        // Runs through all pending requests for the streamed bundle name and returns a callback to each
        string bundleName = GetAssetBundleName(GetVariantURL(bundleRequests[0].URL));
        List<BundleRequest> requests = bundleRequests.FindAll(b => GetAssetBundleName(GetVariantURL(b.URL)) == bundleName);

        AssetBundle bundle = null;

        if (requests.Count > 0)
        {
            bundle = success ? streamingResult.assetBundle : null;

            requests.ForEach(request =>
                {
                    request.Callback(success, bundle);
                });

            bundleRequests.RemoveAll(b => requests.Contains(b));
        }

        if (success)
        {
            if (requests.Count > 0)
            {
                // The initial count is the number of matched requests that add a reference.
                // Example: two caller requests plus one dependency request start the bundle at 2.
                // A bundle loaded only as a dependency starts at 0.
                loadedBundles.Add(new LoadedBundle(bundleName, bundle, requests.FindAll(r => r.ShouldAddReferenceCount).Count));
            }
            streamingResult.Dispose();
        }

        StreamNextBundle();
    }

    /// <summary>
    /// Takes a URL and reduces it to a bundle name; callers pass a URL that has already been
    /// variant-resolved.
    /// </summary>
    private LoadedBundle GetCachedBundle(string url)
    {
        if (url == null)
        {
            throw new NullReferenceException("url");
        }
        string assetBundleName = GetAssetBundleName(url);
        return loadedBundles.Find(bundle => bundle.BundleName == assetBundleName);
    }

    private LoadedBundle GetCachedBundleByName(string assetBundleName)
    {
        if (assetBundleName == null)
        {
            throw new NullReferenceException("assetBundleName");
        }
        return loadedBundles.Find(bundle => bundle.BundleName == assetBundleName);
    }

    /// <summary>
    /// Keeps what follows the last '/' and then what follows the last '\\', so both separator
    /// styles are handled.
    /// </summary>
    private string GetAssetBundleName(string url)
    {
        if (url == null)
        {
            throw new NullReferenceException("url");
        }
        return url.SubstringAfterLast('/').SubstringAfterLast('\\');
    }

    /// <summary>
    /// Strips the bundle name off the end; e.g. "path/to/ui.hd" gives "path/to/".
    /// </summary>
    private string GetBaseURL(string url)
    {
        string assetBundleName = GetAssetBundleName(url);
        return url.Substring(0, url.Length - assetBundleName.Length);
    }

    private string GetVariantURL(string assetBundleURL)
    {
        string assetBundleName = GetAssetBundleName(assetBundleURL);
        string variantName = GetVariantName(assetBundleName);
        return GetBaseURL(assetBundleURL) + variantName;
    }

    /// <summary>
    /// Only a name listed verbatim among the manifest's variant bundles, such as "ui.sd", is
    /// remapped; any other name is returned as it is.
    /// </summary>
    private string GetVariantName(string assetBundleName)
    {
        string[] assetBundleNames = manifest.GetAllAssetBundlesWithVariant();

        if (Array.IndexOf(assetBundleNames, assetBundleName) < 0)
        {
            return assetBundleName;
        }

        // Picks the listed bundle with the same base name whose variant comes earliest in
        // variants. Example: variants {"hd","sd"}, listed "ui.sd" and "ui.hd", name "ui.sd".
        // "ui.sd" scores index 1 and "ui.hd" scores 0, so "ui.hd" is returned.
        string[] splitAssetBundleName = assetBundleName.Split('.');
        int variantIndex = int.MaxValue;
        int variantAssetBundleIndex = -1;

        for (int i = 0; i < assetBundleNames.Length; ++i)
        {
            var currentAssetBundleSplit = assetBundleNames[i].Split('.');

            if (currentAssetBundleSplit[0] != splitAssetBundleName[0])
            {
                continue;
            }

            int currentVariantIndex = Array.IndexOf(variants, currentAssetBundleSplit[1]);

            if (currentVariantIndex != -1 && currentVariantIndex < variantIndex)
            {
                variantIndex = currentVariantIndex;
                variantAssetBundleIndex = i;
            }
        }

        // None of this bundle's listed variants appears in variants, so the given name stands.
        if (variantAssetBundleIndex != -1)
        {
            return assetBundleNames[variantAssetBundleIndex];
        }

        return assetBundleName;
    }

    /// <summary>
    /// A queued load. Caller requests add a reference when answered; dependency requests do not.
    /// </summary>
    private class BundleRequest
    {
        public BundleRequest(string url, bool isLocalURL, Action<bool, AssetBundle> callback, long requestTicket, int version = 0, bool shouldAddReferenceCount = true)
        {
            URL = url;
            IsLocalURL = isLocalURL;
            Callback = callback;
            RequestTicket = requestTicket;
            Version = version;
            ShouldAddReferenceCount = shouldAddReferenceCount;
        }

        public string URL { get; private set; }

        public bool IsLocalURL { get; private set; }

        public Action<bool, AssetBundle> Callback { get; private set; }

        public long RequestTicket { get; private set; }

        public int Version { get; private set; }

        public bool ShouldAddReferenceCount { get; private set; }
    }

    /// <summary>
    /// A cached bundle under its resolved name, with the holder count that Unload counts down.
    /// </summary>
    private class LoadedBundle
    {
        public LoadedBundle(string bundleName, AssetBundle bundle, int referenceCount)
        {
            BundleName = bundleName;
            Bundle = bundle;
            ReferenceCount = referenceCount;
        }

        public string BundleName { get; private set; }

        public AssetBundle Bundle { get; private set; }

        public int ReferenceCount { get; set; }
    }
}
