// Stand-in for UnityEngine.Font: a font asset, plain.
namespace UnityEngine
{
    public class Font : Object
    {
    }
}
