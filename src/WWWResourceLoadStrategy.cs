/*
 * Streams a file through FileStreamer and, on success, tries to read it first as a texture, then
 * as a WAV audio clip, then as text. Load reports the streamer's success through the stored
 * callback. IsLoading follows the streamer, and StopLoading stops it.
 */
using UnityEngine;

public class WWWResourceLoadStrategy : IResourceLoadStrategy
{
    private Texture2D texture;

    private Texture2D textureMipmapped;

    private AudioClip audio;

    private string text;

    private OnLoadingResourceDone loadingDoneHandler;

    private bool shouldGenerateMipmaps;

    private readonly FileStreamer fileStreamer = new FileStreamer();

    public WWWResourceLoadStrategy(bool shouldGenerateMipmaps = false)
    {
        this.shouldGenerateMipmaps = shouldGenerateMipmaps;
    }

    public bool IsLoaded
    {
        get; private set;
    }

    public bool IsLoading
    {
        get { return fileStreamer.IsStreaming; }
    }

    public bool ShouldGenerateMipmaps
    {
        set { shouldGenerateMipmaps = value; }
    }

    public Texture Texture
    {
        get { return texture; }
    }

    public Texture TextureMipmapped
    {
        get { return textureMipmapped; }
    }

    public string Text
    {
        get { return text; }
    }

    public AudioClip Audio
    {
        get { return audio; }
    }

    public void Load(Resource resource, OnLoadingResourceDone loadingDoneCallback)
    {
        if (IsLoaded)
        {
            loadingDoneCallback(resource, true);
        }
        else
        {
            loadingDoneHandler = loadingDoneCallback;

            fileStreamer.StreamFile(resource.FileNameWithExtension, (streamer, success, streamingResult, url) =>
            {
                if (success)
                {
                    if (shouldGenerateMipmaps)
                    {
                        // LoadImageIntoTexture resizes the texture to the image, so the 4x4 size
                        // is only a starting point.
                        textureMipmapped = new Texture2D(4, 4, TextureFormat.DXT1, true);
                        streamingResult.LoadImageIntoTexture(textureMipmapped);
                    }
                    else
                    {
                        texture = new Texture2D(4, 4, TextureFormat.DXT1, false);
                        // LoadImage returns false for data that is not a readable image; the
                        // texture is then destroyed so that the audio and text fallbacks run.
                        if (!texture.LoadImage(streamingResult.bytes))
                        {
                            Object.Destroy(texture);
                            texture = null;
                        }
                    }

                    if (texture == null)
                    {
                        // Read as a non-3D, non-streamed WAV clip; if no clip comes back, the
                        // response is kept as text.
                        audio = streamingResult.GetAudioClip(false, false, AudioType.WAV);

                        if (audio == null)
                        {
                            text = streamingResult.text;
                        }
                    }

                    // Set after any successful stream, whichever form the data took.
                    IsLoaded = true;
                }

                // Also called on failure, with false, so that Resource can move on to its next
                // strategy.
                loadingDoneHandler(resource, success);
            });
        }
    }

    public void UnLoad()
    {
        // Destroys the textures and clip made by Load and clears text and IsLoaded, so the next
        // Load streams the file again.
        text = null;
        if (texture != null)
        {
            Object.Destroy(texture);
            texture = null;
        }
        if (textureMipmapped != null)
        {
            Object.Destroy(textureMipmapped);
            textureMipmapped = null;
        }
        if (audio != null)
        {
            Object.Destroy(audio);
        }
        IsLoaded = false;
    }

    public void StopLoading()
    {
        fileStreamer.StopStreaming();
    }
}
