using System;
using UnityEngine;
using Dravotec.Common.Volumes;

namespace Dravotec.Skyworld {
    /// <summary>
    /// Distance fraction between an AABBVolume and a DynamicTransform.
    /// </summary>
    public class AABBDistanceFractDynamicFloatBehaviour : DynamicFloatBehaviour {
        /// <summary>
        /// The volume to measure the distance from.
        /// </summary>
        public AABBVolume volume;

        /// <summary>
        /// The transform to measure the distance to.
        /// </summary>
        public DynamicTransformBehaviour target;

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
                // A target whose transform is missing counts as standing at the world origin.
                Vector3 p = target.Value == null ? Vector3.zero : target.Value.position;
                float sqrDist = Mathf.Max(0, volume.DistanceSqr(p));
                // Squared distance mapped onto the range from the squared minDistance to the
                // squared maxDistance. Example: min 0, max 10 and a distance of 5 give 25 / 100 =
                // 0.25, not 0.5. With maxDistance not above minDistance the division gives
                // infinity or NaN before the clamp.
                float sqrFract = (sqrDist - (minDistance*minDistance)) / Mathf.Max(0, (maxDistance*maxDistance) - (minDistance*minDistance));
                return Mathf.Clamp01(sqrFract);
            }
        }

        #region MonoBehaviour

        /// <summary>
        /// Initialization.
        /// </summary>
        void Start() {
            // Missing references fail at start instead of on every read.
            if (volume == null) {
                throw new ArgumentNullException("volume");
            }

            if (target == null) {
                throw new ArgumentNullException("target");
            }
        }

        #endregion
    }
}
