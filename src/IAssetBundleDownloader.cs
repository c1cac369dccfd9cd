using System;
using UnityEngine;

/// <summary>
/// Loads asset bundles from a file or from the cache or a download; each load returns a ticket
/// that RemoveRequest takes while the request waits.
/// </summary>
public interface IAssetBundleDownloader
{
	string[] Variants { get; set; }

	long LoadFromFile(string url, Action<bool, AssetBundle> callback);

	long LoadFromCacheOrDownload(string url, int version, Action<bool, AssetBundle> callback);

	void Unload(string url);

	void RemoveRequest(long ticket);
}
