// Stand-in for UnityEngine.Texture2D.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
    }
}
