/*
 * Returns the smallest current value among the listed floats, read on every access. An empty array
 * returns 0 rather than the float.MaxValue seed.
 */
using UnityEngine;

namespace Dravotec.Skyworld {
    public class MinDynamicFloatBehaviour : DynamicFloatBehaviour {
        public DynamicFloatBehaviour[] floats;

        public override float Value {
            get {
                int count = floats.Length;
                float min = float.MaxValue;

                for(int i=0; i<count; i++) {
                    min = Mathf.Min(min, floats[i].Value);
                }

                return count > 0 ? min : 0;
            }
        }
    }
}
