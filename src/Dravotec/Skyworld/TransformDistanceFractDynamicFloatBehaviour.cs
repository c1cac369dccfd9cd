using System;
using UnityEngine;

namespace Dravotec.Skyworld {
    /// <summary>
    /// Distance fraction between one DynamicTransform and the transform of this component.
    /// </summary>
    public class TransformDistanceFractDynamicFloatBehaviour : DynamicFloatBehaviour {
        /// <summary>
        /// The transform to measure the distance to.
        /// </summary>
        public DynamicTransformBehaviour to;

        /// <summary>
        /// The minimum distance, distance fraction will be zero below this distance.
        /// </summary>
        public float minDistance = 0.0f;

        /// <summary>
        /// The maximum distance, distance fraction will be one above this distance.
        /// </summary>
        public float maxDistance = 10.0f;

        /// <summary>
        /// Get the value of the dynamic float.
        /// </summary>
        public override float Value {
            get {
                Vector3 p1 = transform.position;
                // A missing target transform counts as the world origin, measured from this
                // object's position.
                Vector3 p2 = to.Value == null ? Vector3.zero : to.Value.position;
                float sqrDist = Mathf.Max(0, (p1 - p2).sqrMagnitude);
                // Works on squares, like the other distance fractions. Example: max 10 and a
                // distance of 10 give 1.
                float sqrFract = (sqrDist - (minDistance*minDistance)) / Mathf.Max(0, (maxDistance*maxDistance) - (minDistance*minDistance));
                return Mathf.Clamp01(sqrFract);
            }
        }

        #region MonoBehaviour

        /// <summary>
        /// Initialization.
        /// </summary>
        void Start() {
            if (to == null) {
                throw new ArgumentNullException("to");
            }
        }

        #endregion
    }
}
