/// <summary>
/// Loads asset bundles from a file or from the cache or a download; each load returns a ticket
/// that RemoveRequest takes while the request waits.
/// </summary>
public interface IAssetBundleDownloader
{
}
