// Stand-in for UnityEngine.Sprite: plain, a sprite of a texture.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
    }
}
