// Stand-in for UnityEngine.LayerMask: a bit per layer, with Unity's built-in layer names; the host may name the others.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's LayerMask.GetMask and LayerToName are absent from this stub.
    /// </summary>
    public struct LayerMask
    {
        static readonly Dictionary<int, string> names = new Dictionary<int, string>();

        int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName)
        {
            foreach (KeyValuePair<int, string> pair in names)
                if (pair.Value == layerName) return pair.Key;
            return -1;
        }

        internal static void SetLayerName(int layer, string layerName) { names[layer] = layerName; }

        internal static void Reset()
        {
            names.Clear();
            names[0] = "Default";
            names[1] = "TransparentFX";
            names[2] = "Ignore Raycast";
            names[4] = "Water";
            names[5] = "UI";
        }

        static LayerMask() { Reset(); }
    }
}
