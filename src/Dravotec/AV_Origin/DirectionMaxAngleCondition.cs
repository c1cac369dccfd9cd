/*
 * Condition that checks whether one transform faces another within an angle limit, recomputed from
 * the current positions on every query.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true when the forward vector of a transform is facing the
    /// target transform with a max angle
    /// </summary>
    public class DirectionMaxAngleCondition : ICondition
    {
        private readonly Transform _fromTransform;
        private readonly Transform _toTransform;
        private readonly float _maxAngle;

        public DirectionMaxAngleCondition(Transform from, Transform to, float maxAngle)
        {
            if (from == null)
            {
                throw new ArgumentNullException("from");
            }
            if (to == null)
            {
                throw new ArgumentNullException("to");
            }

            _fromTransform = from;
            _toTransform = to;
            _maxAngle = maxAngle;
        }

        public bool Passes
        {
            get
            {
                // Vector3.Angle gives the unsigned angle in degrees, 0 to 180, between the forward
                // vector and the direction to the target. With maxAngle 30, a target straight
                // ahead gives 0 and passes, while one directly to the side gives 90 and fails. The
                // comparison is strict, so an angle exactly equal to maxAngle fails.
                Vector3 targetForward = _toTransform.position - _fromTransform.position;
                float angle = Vector3.Angle(_fromTransform.forward, targetForward);
                return angle < _maxAngle;
            }
        }
    }
}
