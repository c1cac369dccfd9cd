// Stand-in for UnityEngine.Mesh: plain geometry that keeps its vertex data; RecalculateBounds is real.
namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] meshVertices = new Vector3[0];
        Vector3[] meshNormals = new Vector3[0];
        Vector2[] meshUv = new Vector2[0];
        int[] meshTriangles = new int[0];

        internal Bounds bounds;

        public Vector3[] vertices
        {
            get { return (Vector3[])meshVertices.Clone(); }
            set
            {
                meshVertices = (Vector3[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector3[] normals
        {
            get { return (Vector3[])meshNormals.Clone(); }
            set { meshNormals = (Vector3[])value.Clone(); }
        }

        public Vector2[] uv
        {
            get { return (Vector2[])meshUv.Clone(); }
            set { meshUv = (Vector2[])value.Clone(); }
        }

        public int[] triangles
        {
            get { return (int[])meshTriangles.Clone(); }
            // No checks in this stub; Unity refuses, with an error, indices past the vertex count
            // or a count that is not a multiple of three.
            set { meshTriangles = (int[])value.Clone(); }
        }

        public void Clear()
        {
            meshVertices = new Vector3[0];
            meshNormals = new Vector3[0];
            meshUv = new Vector2[0];
            meshTriangles = new int[0];
            bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (meshVertices.Length == 0)
            {
                bounds = new Bounds();
                return;
            }
            Bounds b = new Bounds(meshVertices[0], Vector3.zero);
            foreach (Vector3 v in meshVertices) b.Encapsulate(v);
            bounds = b;
        }

        /// <summary>
        /// Empty in this stub; Unity reorders the mesh's vertex and index data for rendering.
        /// </summary>
        public void Optimize()
        {
        }

        internal Mesh Copy()
        {
            Mesh copy = new Mesh();
            copy.name = name + " Instance";
            copy.meshVertices = meshVertices;
            copy.meshNormals = meshNormals;
            copy.meshUv = meshUv;
            copy.meshTriangles = meshTriangles;
            copy.bounds = bounds;
            return copy;
        }
    }
}
