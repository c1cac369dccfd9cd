// Stand-in for UnityEngine.Renderer: plain (nothing is drawn); keeps its materials, and .material/.materials give it its own copies on first access, as in Unity.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];
        readonly List<Material> instances = new List<Material>();

        public bool enabled { get; set; } = true;

        public int sortingOrder { get; set; }

        public Material material
        {
            get { return shared.Length == 0 ? null : Instance(0); }
            set
            {
                if (shared.Length == 0) shared = new Material[1];
                shared[0] = value;
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < shared.Length; i++) Instance(i);
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); }
        }

        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } }

        Material Instance(int index)
        {
            Material m = shared[index];
            if (m == null || instances.Contains(m)) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            instances.Add(copy);
            shared[index] = copy;
            return copy;
        }
    }
}
