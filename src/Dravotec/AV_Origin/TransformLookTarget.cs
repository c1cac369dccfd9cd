/*
 * Look target that follows a transform, placing the point at an offset turned by the transform's
 * rotation; TransformDirection ignores scale. A null transform is rejected when the target is
 * constructed.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class TransformLookTarget : ILookTarget
    {
        private readonly Transform _transform;

        private readonly Vector3 _offset;

        public TransformLookTarget(Transform transform, Vector3 offset)
        {
            if (transform == null)
            {
                throw new ArgumentNullException("transform");
            }

            _transform = transform;
            _offset = offset;
        }

        public Vector3 Position
        {
            get { return _transform.position + _transform.TransformDirection(_offset); }
        }
    }
}
