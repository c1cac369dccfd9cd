/*
 * Loads a resource synchronously with Resources.Load, picking the asset type from the file
 * extension, and reports through the callback before Load returns. The loaded object is kept
 * untyped and cast by each getter, so only the getter that matches the loaded type can be used.
 */
using UnityEngine;

public class UnityResourceLoadStrategy : IResourceLoadStrategy
{
    private Object loadedAsset;

    /// <summary>
    /// Static, so the mipmap warning is logged once for all instances.
    /// </summary>
    private static bool warnedAboutMipmapping = false;

    public UnityResourceLoadStrategy() : this(false) {}

    public UnityResourceLoadStrategy(bool shouldGenerateMipmaps)
    {
        ShouldGenerateMipmaps = shouldGenerateMipmaps;
    }

    public bool IsLoaded
    {
        get { return loadedAsset != null; }
    }

    public bool IsLoading
    {
        get { return false; }
    }

    public bool ShouldGenerateMipmaps
    {
        get; set;
    }

    public Texture Texture
    {
        get { return (Texture)loadedAsset; }
    }

    public Texture TextureMipmapped
    {
        get
        {
            if (!warnedAboutMipmapping)
            {
                Debug.LogWarning("[UnityResourceLoadStrategy] Doesn't support a way to generate mipmaps from loaded textures. Returning the default loaded texture instead when TextureMipmapped is get.");
                warnedAboutMipmapping = true;
            }

            return (Texture)loadedAsset;
        }
    }

    public string Text
    {
        // Throws InvalidCastException if the loaded asset is not a TextAsset, and
        // NullReferenceException if nothing is loaded.
        get { return ((TextAsset)loadedAsset).text; }
    }

    public AudioClip Audio
    {
        get { return (AudioClip)loadedAsset; }
    }

    public void Load(Resource resource, OnLoadingResourceDone loadingDoneCallback)
    {
        if (IsLoaded)
        {
            loadingDoneCallback(resource, true);
        }
        else
        {
            // The name must contain a '.': the path is everything before the last one, and the
            // extension is everything after it. Example: "ui/Star.PNG" gives path "ui/Star" and,
            // after lowering, extension "png".
            string assetPath = resource.FileNameWithExtension.Substring(0, resource.FileNameWithExtension.LastIndexOf("."));
            string assetExtension = resource.FileNameWithExtension.Substring(resource.FileNameWithExtension.LastIndexOf(".") + 1);

            switch (assetExtension.ToLower())
            {
                case "wav":
                    loadedAsset = Resources.Load(assetPath, typeof(AudioClip));
                    break;
                case "png":
                    loadedAsset = Resources.Load(assetPath, typeof(Texture));
                    break;
                case "txt":
                    loadedAsset = Resources.Load(assetPath, typeof(TextAsset));
                    break;
                case "xml":
                    loadedAsset = Resources.Load(assetPath, typeof(TextAsset));
                    break;
                // Any other extension loads nothing, so the callback reports failure.
                default:
                    break;
            }

            loadingDoneCallback(resource, loadedAsset != null);
        }
    }

    public void UnLoad()
    {
        if (IsLoaded)
        {
            // Frees the asset and makes IsLoaded false, so the next Load reads the asset again.
            Resources.UnloadAsset(loadedAsset);
            loadedAsset = null;
        }
    }

    public void StopLoading()
    {
        //don't have to do anything because Load is called synchronously
    }
}
