// Stand-in for UnityEngine.MeshFilter: holds the mesh of its object; .mesh gives it its own copy on first access, as in Unity.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        Mesh owned;

        public Mesh sharedMesh { get; set; }

        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && sharedMesh != owned) sharedMesh = owned = sharedMesh.Copy();
                return sharedMesh;
            }
            set { sharedMesh = value; }
        }
    }
}
