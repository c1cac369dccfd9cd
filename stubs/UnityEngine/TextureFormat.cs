// Stand-in for UnityEngine.TextureFormat: the pixel format of a texture.
namespace UnityEngine
{
    public enum TextureFormat
    {
        RGB24 = 3,
        ARGB32 = 5,
        DXT1 = 10
    }
}
