using UnityEngine;

/// <summary>
/// One way of loading a resource's file; the loaded asset is read through the getter of its type.
/// </summary>
public interface IResourceLoadStrategy
{
    bool IsLoaded { get; }

    bool IsLoading { get; }

    Texture Texture { get; }

    Texture TextureMipmapped { get; }

    string Text { get; }

    AudioClip Audio { get; }

    void Load(Resource resource, OnLoadingResourceDone loadingDoneCallback);

    void UnLoad();

    void StopLoading();
}
