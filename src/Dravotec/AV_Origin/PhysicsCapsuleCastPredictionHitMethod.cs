/*
 * Sweeps a given CapsuleCollider's shape along a line segment with a chosen layer mask and trigger
 * rule to report whether it would hit anything, the same segment test JumpPrediction performs
 * through its callback.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A physics-based capsule collider check to evaluate if a jump prediction has landed on collider.
    /// </summary>
    public class PhysicsCapsuleCastPredictionHitMethod
    {
        private readonly CapsuleCollider _capsule;
        private readonly LayerMask _layerMask;
        private readonly QueryTriggerInteraction _triggerInteraction;

        /// <summary>
        /// Creates a capsule cast hit check for the given capsule.
        /// </summary>
        public PhysicsCapsuleCastPredictionHitMethod(CapsuleCollider capsule, LayerMask layerMask, QueryTriggerInteraction triggerInteraction)
        {
            // The collider is the only reference argument; the layer mask and trigger rule are
            // value types.
            if (capsule == null)
            {
                throw new ArgumentNullException("capsule");
            }

            _capsule = capsule;
            _layerMask = layerMask;
            _triggerInteraction = triggerInteraction;
        }

        private bool OnCheckCollision(Vector3 start, Vector3 end)
        {
            RaycastHit hit;

            Vector3 capsuleOrientation = Vector3.up;
            // Maps the collider's direction index 0, 1 or 2 to the world X, Y or Z axis; any other
            // value keeps the up axis.
            switch (_capsule.direction)
            {
                case 0: // X axis
                    capsuleOrientation = Vector3.right;
                    break;
                case 1: // Y axis
                    capsuleOrientation = Vector3.up;
                    break;
                case 2: // Z axis
                    capsuleOrientation = Vector3.forward;
                    break;
            }

            // Sphere centres sit radius inside each end of the capsule along that axis: with
            // center zero, height 2, radius 0.5 and direction 1, they are start - 0.5 and start +
            // 0.5 on Y.
            Vector3 start1 = start + _capsule.center + capsuleOrientation * -_capsule.height * 0.5f + capsuleOrientation * _capsule.radius;
            Vector3 end1 = start1 + capsuleOrientation * _capsule.height - capsuleOrientation * _capsule.radius * 2f;

            Vector3 castDir = end - start;

            // The sweep distance equals the segment length, so hits beyond the end point are
            // ignored.
            bool hitHappened = Physics.CapsuleCast(start1, end1, _capsule.radius, castDir, out hit, Vector3.Distance(start, end), _layerMask, _triggerInteraction);

            return hitHappened;
        }
    }
}
