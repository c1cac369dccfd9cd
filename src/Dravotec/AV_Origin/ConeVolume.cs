/*
 * Tests whether a point lies within range of a transform and within an angle of its forward axis,
 * reading the transform afresh on every call.
 */
namespace Dravotec.AV_Origin
{
    using System;
    using UnityEngine;

    public class ConeVolume : IVolume
    {
        private readonly Transform _baseTransform;
        private readonly float _coneAngle;
        private readonly float _sqrRange;

        public ConeVolume(Transform baseTransform, float coneAngle, float range)
        {
            if (baseTransform == null)
            {
                throw new ArgumentNullException("baseTransform");
            }

            _baseTransform = baseTransform;
            _coneAngle = coneAngle;
            // Squared once so IsInVolume can compare sqrMagnitude without a square root; range 5
            // stores 25, and a negative range acts like its absolute value.
            _sqrRange = range * range;
        }

        public Vector3 Position
        {
            get
            {
                return _baseTransform.position;

            }
        }

        public bool IsInVolume(Vector3 position)
        {
            Vector3 toPosition = position - _baseTransform.position;
            if (toPosition.sqrMagnitude > _sqrRange)
            {
                return false;
            }

            Vector3 direction = _baseTransform.forward;
            // Vector3.Angle gives 0 to 180 degrees, so _coneAngle is the half-angle from forward;
            // 45 accepts a 90-degree cone. Points exactly at the range or angle limit count as
            // inside.
            if (Vector3.Angle(direction, toPosition) > _coneAngle)
            {
                return false;
            }

            return true;
        }
    }
}
