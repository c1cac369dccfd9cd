/*
 * Simulates an avatar swinging on a rope from a tether point. While attached, each OnUpdate
 * integrates acceleration into velocity, removes upward speed near the tether's height, applies
 * drag, and steers the step away from colliders on one physics layer using a sphere cast. It then
 * clamps the new position to within RopeLength of the tether and derives the new velocity from the
 * actual displacement. SetTetherPoint zeroes the avatar's start velocity and sets RopeLength to
 * the current distance, so the rope starts taut.
 */
using System;
using UnityEngine;

namespace Dravotec.Common.RopeSwing {
    public class RopeSwingController : IRopeSwingController {
        /// <summary>
        /// These angles are in degrees, measured between the hit normal and the travel direction on
        /// the horizontal plane. Steering is full at 140 or below and fades to none at 160 or
        /// above.
        /// </summary>
        private const float _colliderAvoidanceMinAngle = 140f;
        private const float _colliderAvoidanceMaxAngle = 160f;
        private const float _colliderAvoidanceDistance = 3f;

        /// <summary>
        /// Only colliders on layer 23 are considered for avoidance.
        /// </summary>
        private const int _colliderAvoidanceLayerMask = 1 << 23;

        private IRopeSwingAvatar _avatar;
        private IRopeSwingTetherPoint _tetherPoint;

        public event ContextEventHandler<IRopeSwingController> OnTetherPointChanged;

        public RopeSwingController(IRopeSwingAvatar avatar) {
            if (avatar == null) {
                throw new ArgumentNullException("avatar");
            }

            _avatar = avatar;

            SpeedModifier = 1;
            MaxVelocity = float.MaxValue;
        }

        public IRopeSwingAvatar Avatar {
            get {
                return _avatar;
            }
        }

        public bool IsAttachedToTetherPoint {
            get {
                return _tetherPoint != null;
            }
        }

        public IRopeSwingTetherPoint TetherPoint {
            get {
                return _tetherPoint;
            }
        }

        public float RopeLength {
            get;
            set;
        }

        public bool RotateAvatarToTether {
            get;
            set;
        }

        public float SpeedModifier {
            get;
            set;
        }

        public AnimationCurve HeightBreakCurve {
            get;
            set;
        }

        public float MaxVelocity {
            get;
            set;
        }

        /// <summary>
        /// This is scaled frame time. A SpeedModifier of 0 or a time scale of 0 makes it 0, and
        /// OnUpdate then returns early, which also keeps the later division by DeltaTime from
        /// dividing by zero.
        /// </summary>
        public float DeltaTime {
            get {
                return Time.deltaTime * SpeedModifier;
            }
        }

        public virtual void OnUpdate() {
            if (DeltaTime == 0) {
                return;
            }

            if (IsAttachedToTetherPoint) {
                // Despite its name, velocity holds the avatar's current position, and other holds
                // the tether's position.
                Vector3 velocity = _avatar.Position;
                Vector3 other = _tetherPoint.Position;

                // When the avatar is within half a unit of full rope length, its own acceleration
                // applies; on a slacker rope a fixed (0, -10, 0) is used instead. For example,
                // with RopeLength 5, a distance of 4.6 is above 4.5, so the avatar's acceleration
                // applies.
                Vector3 acceleration = Vector3.Distance(velocity, other) > (RopeLength - 0.5f) ? _avatar.Acceleration : new Vector3(0, -10, 0);

                Vector3 velocity2 = _avatar.Velocity + (acceleration * DeltaTime);

                float smashFactor = 0f;
                // This only happens while moving upward. heightIndex is the depth below the tether
                // minus 0.5, as a fraction of RopeLength. For example, with RopeLength 5 and the
                // avatar 1 unit below the tether, (1 - 0.5) / 5 = 0.1, which the default curve
                // maps to 0; closer to the tether's height the factor nears 1 and removes nearly
                // all speed.
                if (velocity2.y > 0 && HeightBreakCurve != null) {
                    float heightIndex = Mathf.Clamp01((other.y - velocity.y - 0.5f) / RopeLength);
                    smashFactor = Mathf.Clamp01(HeightBreakCurve.Evaluate(heightIndex));
                }

                // Direction is kept, speed is capped at MaxVelocity, and the result is then scaled
                // by (1 - smashFactor).
                velocity2 = velocity2.normalized * Mathf.Min(velocity2.magnitude, MaxVelocity) * (1f - smashFactor);

                // Drag opposes the motion and grows with the square root of speed. For example,
                // speed 100 with Drag 0.1 gives 0.01 * 10 * 0.1 = 0.01.
                Vector3 dragVelocity = 0.01f * Mathf.Sqrt(velocity2.magnitude) * _avatar.Drag * -velocity2.normalized;

                // travelDistance is a displacement vector: the avatar's OldVelocity plus the new
                // dragged velocity, times DeltaTime, divided by 1.85.
                var travelDistance = (_avatar.OldVelocity + (velocity2 + dragVelocity)) * DeltaTime / 1.85f;

                RaycastHit hit;
                // The cast uses a sphere of radius 0.4, runs up to 3 units along the step, and
                // only hits layer 23. side is the step projected onto the hit surface's plane. The
                // step is slerped toward side by the product of two factors: one is 0 at 3 units
                // and 1 at contact, the other comes from the angle range above.
                if (Physics.SphereCast(velocity, 0.4f, travelDistance, out hit, _colliderAvoidanceDistance, _colliderAvoidanceLayerMask)) {
                    var normal = hit.normal;
                    var angle = Vector3.Angle(new Vector3(normal.x, 0, normal.z), new Vector3(travelDistance.x, 0, travelDistance.z));

                    var forwards = Vector3.Cross(travelDistance, normal);
                    var side = Vector3.Cross(normal, forwards);
                    travelDistance = Vector3.Slerp(travelDistance, side, Mathf.InverseLerp(_colliderAvoidanceDistance, 0, hit.distance) *
                        Mathf.InverseLerp(_colliderAvoidanceMaxAngle, _colliderAvoidanceMinAngle, angle));
                }

                Vector3 newVelocity = velocity + travelDistance;
                // If the step would stretch the rope, the position is pulled back onto the sphere
                // of radius RopeLength around the tether.
                if (Vector3.Distance(newVelocity, other) > RopeLength) {
                    newVelocity = other + (((newVelocity - other).normalized) * RopeLength);
                }

                _avatar.Position = newVelocity;

                // Velocity comes from the clamped, actually applied displacement, so motion
                // removed by the rope or by steering does not carry into the next frame.
                Vector3 deltaVelocity = (newVelocity - velocity) / DeltaTime;
                _avatar.Velocity = deltaVelocity;

                // forward is perpendicular to both the avatar's right axis and the rope.
                // LookRotation with the rope as its up axis turns the avatar's up toward the
                // tether.
                if (RotateAvatarToTether) {
                    Vector3 tetherPointDelta = (other - newVelocity);
                    Vector3 forward = Vector3.Cross(_avatar.Right, tetherPointDelta);

                    _avatar.Rotation = Quaternion.LookRotation(forward, tetherPointDelta);
                }
            }
        }

        public virtual void SetTetherPoint(IRopeSwingTetherPoint tetherPoint) {
            // The start velocity is zeroed on every change, detaching included. Detaching sets the
            // rope length to 0.
            _avatar.SetStartVelocity(Vector3.zero);
            _tetherPoint = tetherPoint;
            RopeLength = tetherPoint == null ? 0f : Vector3.Distance(_avatar.Position, _tetherPoint.Position);
            EventHelper.RaiseEvent(this, OnTetherPointChanged);
        }
    }
}
