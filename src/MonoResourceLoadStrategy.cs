/*
 * Finds a resource among the assets held by a MonoResources component by matching the bare file
 * name against asset names: textures first, then audio clips, then text assets. Load finishes
 * synchronously and reports through the callback before it returns. After a hit, later Load calls
 * report success without searching, until UnLoad clears the flag.
 */
using UnityEngine;

public class MonoResourceLoadStrategy : IResourceLoadStrategy
{
    private MonoResources resources;

    public MonoResourceLoadStrategy(MonoResources resources)
    {
        this.resources = resources;
    }

    public bool IsLoaded
    {
        get; private set;
    }

    public bool IsLoading
    {
        get { return false; }
    }

    /// <summary>
    /// Ignored: assets are used exactly as they are stored.
    /// </summary>
    public bool ShouldGenerateMipmaps
    {
        set {}
    }

    public Texture Texture
    {
        get; private set;
    }

    public Texture TextureMipmapped
    {
        get; private set;
    }

    public string Text
    {
        get; private set;
    }

    public AudioClip Audio
    {
        get; private set;
    }

    public void Load(Resource resource, OnLoadingResourceDone loadingDoneCallback)
    {
        if (!IsLoaded)
        {
            // Clears the results of an earlier load so that only the matching asset type is set.
            Texture = null;
            TextureMipmapped = null;
            Text = null;
            Audio = null;

            string assetName = resource.FileNameWithExtension;

            // Keeps the text after the last slash only, so a path with several folders is
            // reduced to its file name.
            if (assetName.Contains("/"))
            {
                assetName = assetName.Substring(assetName.LastIndexOf('/') + 1);
            }

            // Drops only the last extension: "icons/star.png" ends as "star", and "a.b.png" as
            // "a.b".
            if (assetName.Contains("."))
            {
                assetName = assetName.Substring(0, assetName.LastIndexOf("."));
            }

            // Load Texture
            foreach (Texture t in resources.textures)
            {
                if (t.name == assetName)
                {
                    Texture = t;
                    // The same texture serves both properties, since no mipmapped copy is made.
                    TextureMipmapped = t;

                    IsLoaded = true;
                    break;
                }
            }

            if (!IsLoaded)
            {
                foreach(AudioClip a in resources.audioClips)
                {
                    if (a.name == assetName)
                    {
                        Audio = a;

                        IsLoaded = true;
                        break;
                    }
                }
            }

            // Load Text
            if (!IsLoaded)
            {
                foreach (TextAsset t in resources.texts)
                {
                    if (t.name == assetName)
                    {
                        Text = t.text;

                        IsLoaded = true;
                        break;
                    }
                }
            }
        }

        // Called on every path, and reports false when no asset name matched.
        loadingDoneCallback(resource, IsLoaded);
    }

    public void UnLoad()
    {
        // Only clears the flag; the found assets stay referenced until the next Load resets them.
        IsLoaded = false;
    }

    public void StopLoading()
    {
        //don't have to do anything because Load is called synchronously
    }
}
