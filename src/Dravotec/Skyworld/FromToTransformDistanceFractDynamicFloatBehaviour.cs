using System;
using UnityEngine;

namespace Dravotec.Skyworld {
    /// <summary>
    /// Distance fraction between two DynamicTransforms.
    /// </summary>
    public class FromToTransformDistanceFractDynamicFloatBehaviour : DynamicFloatBehaviour {
        /// <summary>
        /// The transform to measure the distance from.
        /// </summary>
        public DynamicTransformBehaviour from;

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
                Vector3 p1 = from.Value == null ? Vector3.zero : from.Value.position;
                Vector3 p2 = to.Value == null ? Vector3.zero : to.Value.position;
                // A missing transform on either end counts as the world origin.
                float sqrDist = Mathf.Max(0, (p1-p2).sqrMagnitude);
                // The fraction is taken on squared distances. Example: min 0, max 10 and a
                // distance of 5 give 0.25.
                float sqrFract = (sqrDist - (minDistance*minDistance)) / Mathf.Max(0, (maxDistance*maxDistance) - (minDistance*minDistance));
                return Mathf.Clamp01(sqrFract);
            }
        }

        #region MonoBehaviour

        /// <summary>
        /// Initialization.
        /// </summary>
        void Start() {
            if (from == null) {
                throw new ArgumentNullException("from");
            }

            if (to == null) {
                throw new ArgumentNullException("to");
            }
        }

        #endregion
    }
}
