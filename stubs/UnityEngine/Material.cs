// Stand-in for UnityEngine.Material.
namespace UnityEngine
{
    public class Material : Object
    {
    }
}
