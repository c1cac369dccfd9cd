/*
 * Returns one minus another dynamic float, so 0.25 becomes 0.75. Input outside 0 to 1 is not
 * clamped, so 1.5 gives -0.5. Start throws when no source is assigned.
 */
using System;
using UnityEngine;

namespace Dravotec.Skyworld {
    /// <summary>
    /// Inverse of a dynamic fraction
    /// </summary>
    public class InverseFractDynamicFloatBehaviour : DynamicFloatBehaviour {
        public DynamicFloatBehaviour fractToInverse;

        public override float Value { get { return 1.0f - fractToInverse.Value; } }

        #region MonoBehaviour

        void Start() {
            if (fractToInverse == null) {
                throw new ArgumentNullException("fractToInverse");
            }
        }

        #endregion
    }
}
