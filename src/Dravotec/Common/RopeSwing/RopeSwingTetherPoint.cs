/*
 * A tether point whose position either follows a Transform live or stays at a fixed Vector3,
 * depending on which constructor built it.
 */
using System;
using UnityEngine;

namespace Dravotec.Common.RopeSwing {
    public class RopeSwingTetherPoint : IRopeSwingTetherPoint {
        private readonly Transform _transform;
        private readonly Vector3 _position;

        public RopeSwingTetherPoint(Transform transform) {
            if (transform == null) {
                throw new ArgumentNullException("transform");
            }

            _transform = transform;
        }

        public RopeSwingTetherPoint(Vector3 position) {
            _position = position;
        }

        public Vector3 Position {
            get {
                // Unity's overloaded == treats a destroyed Transform as null. In that case the
                // fixed _position is returned, which is Vector3.zero for an instance built from a
                // Transform.
                return _transform == null ? _position : _transform.position;
            }
        }
    }
}
