// Stand-in for UnityEngine.UI.Image.
namespace UnityEngine.UI
{
    public class Image : Graphic
    {
    }
}
