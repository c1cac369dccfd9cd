// Stand-in for UnityEngine.Texture: plain, an image's size and wrap mode.
namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; internal set; }

        public int height { get; internal set; }

        public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
    }
}
