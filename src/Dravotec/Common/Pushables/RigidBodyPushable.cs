/*
 * Moves a Rigidbody by setting its velocity from pushes while mounted, and keeps it kinematic
 * while not mounted.
 */
using System;
using UnityEngine;

namespace Dravotec.Common.Pushables
{
    public class RigidBodyPushable : IPushable
    {
        public bool IsMounted { get; private set; }
        public bool IsPushable { get { return true; } }
        public Vector3 Position { get { return _rigidBody.position; } }
        public Quaternion Rotation { get { return _rigidBody.rotation; } }
        /// <summary>
        /// Returns the last push converted to units per second, not the rigidbody's measured
        /// velocity.
        /// </summary>
        public Vector3 Velocity { get { return _pushDirection; } }

        private readonly Rigidbody _rigidBody;
        private Vector3 _pushDirection;

        public RigidBodyPushable(Rigidbody rigidBody)
        {
            if (rigidBody == null)
            {
                throw new System.ArgumentNullException("rigidBody");
            }

            _rigidBody = rigidBody;
            // Starts kinematic so the body stays put until it is mounted.
            _rigidBody.isKinematic = true;
        }

        public void Mount()
        {
            IsMounted = true;
            // Vector2.zero converts to a Vector3 with z set to 0.
            _rigidBody.velocity = Vector2.zero;
            _rigidBody.isKinematic = false;
            _pushDirection = Vector3.zero;
        }

        public void Dismount()
        {
            IsMounted = false;
            _rigidBody.velocity = Vector2.zero;
            _rigidBody.isKinematic = true;
            _pushDirection = Vector3.zero;
        }

        public void Push(Vector3 worldDirection)
        {
            // A zero deltaTime leaves the previous value in place. Example: a push of 0.05 units
            // over 0.02 s gives 2.5 units per second.
            if (Time.deltaTime != 0f)
			{
                _pushDirection = worldDirection / Time.deltaTime;
			}
        }

        public void OnUpdate()
        {
            // The last push keeps being applied on every update until a new push or a dismount;
            // NaN values are skipped.
            if (float.IsNaN(_pushDirection.sqrMagnitude) == false)
            {
                _rigidBody.velocity = _pushDirection;
            }
        }
    }
}
