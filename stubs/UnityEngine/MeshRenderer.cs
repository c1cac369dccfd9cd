// Stand-in for UnityEngine.MeshRenderer: plain, a Renderer for the mesh of the MeshFilter beside it.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
