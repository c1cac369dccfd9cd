/*
 * Adds the current values of all listed floats on every read. An empty array returns 0, and the
 * result is not clamped.
 */
using UnityEngine;

namespace Dravotec.Skyworld {
    public class SumDynamicFloatBehaviour : DynamicFloatBehaviour {
        public DynamicFloatBehaviour[] floats;

        public override float Value {
            get {
                int count = floats.Length;
                float sum = 0.0f;

                for(int i=0; i< count; i++) {
                    sum += floats[i].Value;
                }

                return sum;
            }
        }
    }
}
