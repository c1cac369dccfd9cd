/*
 * Condition that passes while a transform's position, optionally offset, lies strictly within a
 * range of either a fixed point or another transform. The constructor chooses the mode: the
 * Vector3 constructor leaves the target transform null, which makes Passes use the fixed point.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true when the specified transform or vector3 position is within a specified range of an ICharacter.
    /// </summary>
    public class TransformInRangeCondition : ICondition
    {
        private readonly Vector3 _target;
        private readonly Transform _targetTransform;
        private readonly float _rangeSqr;
        private readonly Transform _transform;
        /// <summary>
        /// World-space offset added to the tested transform's position; it does not rotate with the
        /// transform, and it is zero for the fixed-point constructor.
        /// </summary>
        private readonly Vector3 _offset;

        public TransformInRangeCondition(Vector3 target, float range, Transform transform)
        {
            if (transform == null)
            {
                throw new ArgumentNullException("transform");
            }

            _target = target;
            // The range is stored squared so that Passes can compare distances without a square
            // root.
            _rangeSqr = range * range;
            _transform = transform;
        }

        public TransformInRangeCondition(Transform target, float range, Transform transform)
            : this(target, range, transform, Vector3.zero)
        {
        }

        public TransformInRangeCondition(Transform target, float range, Transform transform, Vector3 offset)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            if (transform == null)
            {
                throw new ArgumentNullException("transform");
            }

            _targetTransform = target;
            _rangeSqr = range * range;
            _transform = transform;
            _offset = offset;
        }

        public bool Passes
        {
            get
            {
                Vector3 distance = (_targetTransform == null ? _target : _targetTransform.position) - (_transform.position + _offset);
                // With range 3, stored as 9, a distance of (2, 2, 0) gives 8 and passes, while (3,
                // 0, 0) gives exactly 9 and fails. A range of 0 never passes.
                float distToPlayerSqr = distance.x * distance.x + distance.y * distance.y + distance.z * distance.z;
                return distToPlayerSqr < _rangeSqr;
            }
        }
    }
}
