// Stand-in for UnityEngine.UI.VertexHelper: the vertices and triangle indices of a UI mesh (plain: nothing draws, so nothing fills it); the stream lists vertices by index.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        readonly List<UIVertex> vertices = new List<UIVertex>();
        readonly List<int> indices = new List<int>();

        public int currentVertCount { get { return vertices.Count; } }

        public int currentIndexCount { get { return indices.Count; } }

        public void SetUIVertex(UIVertex vertex, int i) { vertices[i] = vertex; }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices) stream.Add(vertices[i]);
        }
    }
}
