// Stand-in for UnityEngine.UI.BaseMeshEffect: the base of a graphic's mesh modifier (plain: nothing draws, so only the caller's own code calls ModifyMesh).
namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : MonoBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
