/*
 * Loads an AudioClip asynchronously with Resources.LoadAsync and polls the request on each update
 * through UpdateAction until it finishes. It then stores the asset and reports whether one was
 * found. IsLoading holds while the request is pending. The text and texture members throw, because
 * only audio is supported.
 */
using UnityEngine;

public class UnityAsyncAudioResourceLoadStrategy : IResourceLoadStrategy
{
    private Object loadedAsset;
    private ResourceRequest resourceRequest;

    public bool IsLoaded
    {
        get { return loadedAsset != null; }
    }

    public bool IsLoading
    {
        get { return resourceRequest != null; }
    }

    public bool ShouldGenerateMipmaps
    {
        set { throw new System.InvalidOperationException(); }
    }

    public Texture Texture
    {
        get { throw new System.InvalidOperationException("UnityAsyncAudioResourceLoadStrategy only supports Audio assets."); }
    }

    public Texture TextureMipmapped
    {
        get { throw new System.InvalidOperationException("UnityAsyncAudioResourceLoadStrategy only supports Audio assets."); }
    }

    public string Text
    {
        get { throw new System.InvalidOperationException("UnityAsyncAudioResourceLoadStrategy only supports Audio assets."); }
    }

    public  AudioClip Audio
    {
        get { return (AudioClip)loadedAsset; }
    }

    public void Load(Resource resource, OnLoadingResourceDone loadingDoneCallback)
    {
        if (IsLoaded)
        {
            // Already loaded: reports success at once without starting a new request.
            loadingDoneCallback(resource, true);
        }
        else
        {
            // The path is passed without its extension, as Resources.LoadAsync requires.
            resourceRequest = Resources.LoadAsync<AudioClip>(System.IO.Path.ChangeExtension(resource.FileNameWithExtension, null));

            // Returns true to keep polling while the request is pending and false once it is
            // handled; a null request ends polling with no callback.
            UpdateAction.AddAction(() =>
            {
                if (resourceRequest == null)
                {
                    return false;
                }

                if (!resourceRequest.isDone)
                {
                    return true;
                }

                loadedAsset = resourceRequest.asset;

                loadingDoneCallback(resource, loadedAsset != null);

                // The callback runs while IsLoading is still true; the request is cleared only
                // after the callback returns.
                resourceRequest = null;

                return false;
            });
        }
    }

    public void UnLoad()
    {
        if (IsLoaded)
        {
            // Frees the clip, so the next Load requests it from Resources again.
            Resources.UnloadAsset(loadedAsset);
            loadedAsset = null;
        }
    }

    public void StopLoading()
    {

    }
}
