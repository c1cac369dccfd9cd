/*
 * Texture resource exposing the current strategy's plain and mipmapped textures; both getters need
 * a current strategy, or they throw NullReferenceException.
 */
using UnityEngine;

public class TextureResource : Resource
{
    public TextureResource(string fileName, IResourceLoadStrategy[] loadStrategies) : base (fileName, loadStrategies, typeof(Texture))
    {

    }

    public Texture Texture
    {
        get { return CurrentLoadStrategy.Texture; }
    }

    public Texture TextureMipmapped
    {
        get { return CurrentLoadStrategy.TextureMipmapped; }
    }
}
