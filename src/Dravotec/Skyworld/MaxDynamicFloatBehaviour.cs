/*
 * Returns the largest current value among the listed floats, read on every access. An empty array
 * returns 0 rather than the float.MinValue seed.
 */
using UnityEngine;

namespace Dravotec.Skyworld {
    public class MaxDynamicFloatBehaviour : DynamicFloatBehaviour {
        public DynamicFloatBehaviour[] floats;

        public override float Value {
            get {
                int count = floats.Length;
                float max = float.MinValue;

                for(int i=0; i<count; i++) {
                    max = Mathf.Max(max, floats[i].Value);
                }

                return count > 0 ? max : 0;
            }
        }
    }
}
