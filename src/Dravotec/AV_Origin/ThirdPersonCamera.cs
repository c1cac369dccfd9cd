using System;
using System.Collections.Generic;
using UnityEngine;
using Dravotec.Common.PriorityStateMachine;
using Dravotec.Common.ValueLerpers;
using com.ootii.Helpers;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Owns the camera's pivot, orbit angles and collision distance. OnUpdate must run once per
    /// frame, and Dispose unhooks it from the state machine's activation event.
    /// </summary>
    public class ThirdPersonCamera : IDisposable
    {
        public enum ECameraSmoothingMethod
        {
            Lerp,
            SmoothDamp,
        }

        private readonly ICharacterMotionSystem _motionSystem;

        private readonly Transform _attachTransform;
        private readonly Transform _cameraTransform;
        private readonly IThirdPersonCameraState _defaultState;

        /// <summary>
        /// Picks the active state from allStates. When none is active, CurrentState falls back to
        /// _defaultState.
        /// </summary>
        private readonly PriorityStateMachine<IThirdPersonCameraState> _priorityStateMachine;

        private readonly FloatLerper _camDistanceLerper;
        private readonly Vector3Lerper _camAttachOffsetLerper;
        private readonly Vector3Lerper _camOffsetLerper;
        private readonly FloatLerper _followCamFactorLerper;

        /// <summary>
        /// This is the vertical axis smoothing we do based on the state values.
        /// </summary>
        private readonly SmoothDampWrapper _attachYSmoothDamp;
        private readonly SmoothDampWrapper _distanceSmoothDamp;
        private readonly Vector3SmoothDampWrapper _camSmoothingSmoothDamp;
        private readonly FloatLerper _ySmoothingLerper;
        private readonly FloatLerper _yawLerper;

        /// <summary>
        /// Pitch is clamped to the range from _minPitch to _maxPitch. CameraDirection divides by
        /// (_maxPitch - _minPitch), so the two values must differ.
        /// </summary>
        private readonly float _minPitch;
        private readonly float _maxPitch;

        private readonly float _camAdjustFollowCamDelay;
        private readonly float _camAdjustFollowCamBlendDuration;

        private readonly LayerMask _collisionMask;
        private readonly float _smallCollisionSphereRadius;
        private readonly float _largeCollisionSphereRadius;

        /// <summary>
        /// Reset to zero on any nonzero input in AddYawPitch and advanced at the end of each
        /// OnUpdate. The follow cam blends back in as this time grows.
        /// </summary>
        private float _timeSinceLastCameraAdjust;

        /// <summary>
        /// This is the position that we should be following, x and z is based on _smoothingMethod.
        /// while the y axis always has a SmoothDamp.
        /// </summary>
        private Vector3 _followPosition;
        private float _yaw;
        private float _pitch;

        private Vector3 _oldNonOffsetCamPos;
        /// <summary>
        /// True only from a reset until the end of the next OnUpdate. It stops UpdateFollowCamera
        /// from steering toward a stale _oldNonOffsetCamPos.
        /// </summary>
        private bool _cameraWasReset;

        private bool _resetCameraNextFrame;

        public ThirdPersonCamera(ICharacterMotionSystem motionSystem,
                                 Transform attachTransform,
                                 Transform cameraTransform,
                                 IThirdPersonCameraState defaultState,
                                 IEnumerable<IThirdPersonCameraState> allStates,
                                 float minPitch,
                                 float maxPitch,
                                 float camAdjustFollowCamDelay,
                                 float camAdjustFollowCamBlendDuration,
                                 LayerMask collisionMask,
                                 float smallCollisionSphereRadius,
                                 float largeCollisionSphereRadius)
        {
            if (motionSystem == null)
            {
                throw new ArgumentNullException("motionSystem");
            }

            if (attachTransform == null)
            {
                throw new ArgumentNullException("attachTransform");
            }

            if (cameraTransform == null)
            {
                throw new ArgumentNullException("cameraTransform");
            }

            if (defaultState == null)
            {
                throw new ArgumentNullException("defaultState");
            }

            if (allStates == null)
            {
                throw new ArgumentNullException("allStates");
            }

            _motionSystem = motionSystem;

            _attachTransform = attachTransform;
            _cameraTransform = cameraTransform;
            _defaultState = defaultState;
            _minPitch = minPitch;
            _maxPitch = maxPitch;
            _camAdjustFollowCamDelay = camAdjustFollowCamDelay;
            _camAdjustFollowCamBlendDuration = camAdjustFollowCamBlendDuration;
            _collisionMask = collisionMask;
            _smallCollisionSphereRadius = smallCollisionSphereRadius;
            _largeCollisionSphereRadius = largeCollisionSphereRadius;

            _priorityStateMachine = new PriorityStateMachine<IThirdPersonCameraState>(allStates);

            // Attribute lerpers.
            _camDistanceLerper = new FloatLerper(true);
            _camAttachOffsetLerper = new Vector3Lerper(true);
            _camOffsetLerper = new Vector3Lerper(true);
            _followCamFactorLerper = new FloatLerper(true);

            _attachYSmoothDamp = new SmoothDampWrapper(0.1f);
            _distanceSmoothDamp = new SmoothDampWrapper(0.1f);
            _camSmoothingSmoothDamp = new Vector3SmoothDampWrapper(0.05f);
            _ySmoothingLerper = new FloatLerper(true);
            _yawLerper = new FloatLerper(true);

            // Reset must run before the event is hooked, so that construction snaps to the state
            // values instead of blending.
            Reset(0.0f);

            _priorityStateMachine.OnStateActivatedEvent += HandleStateActivatedEvent;

            CameraFollowEnabled = true;
            CameraFollowLookAtEnabled = true;
        }

        #region Public properties

        public bool CameraFollowEnabled { get; set; }

        public bool CameraFollowLookAtEnabled { get; set; }

        public bool InvertYAxis { get; set; }

        #endregion

        #region Private calculated properties

        private bool ClampYaw
        {
            get
            {
                // A YawRotation of 0 or 360 means the yaw is free. Any other value limits yaw to
                // half that angle on each side of the character's back, for example 120 gives plus
                // or minus 60 degrees.
                return CurrentState.YawRotation != 0f && CurrentState.YawRotation != 360f;
            }
        }

        private IThirdPersonCameraState CurrentState
        {
            get { return _priorityStateMachine.HasActiveState ? _priorityStateMachine.ActiveState : _defaultState; }
        }

        /// <summary>
        /// This is used for just the collision calculations, as when we cast a ray with the interpolated Y component,
        /// that causes the camera to clip through objects, even if we're not close to the also interpolated Y value.
        /// Without a smoothing our raycast will always go between the physical attach point and the desired position.
        /// </summary>
        private Vector3 CollisionCameraAttachPoint
        {
            get { return _attachTransform.position + _camAttachOffsetLerper.Value; }
        }

        /// <summary>
        /// This is what we use most of the time as our actual pivot point.
        /// </summary>
        private Vector3 CameraAttachPoint
        {
            get
            {
                return new Vector3(_followPosition.x, _attachYSmoothDamp.Value, _followPosition.z) + _attachTransform.rotation*_camAttachOffsetLerper.Value;
            }
        }

        /// <summary>
        /// The camera distance here is just what we used to calculate the target camera position.
        /// This does NOT accurately reflect where the actual position.
        /// </summary>
        private float CameraDistance
        {
            get { return _camDistanceLerper.Value; }
        }

        /// <summary>
        /// This offset is with respect to the camera's rotation.
        /// </summary>
        private Vector3 CameraRotationPivotOffset
        {
            get { return _cameraTransform.rotation * _camOffsetLerper.Value; }
        }

        /// <summary>
        /// This is the actual center that the camera is rotating around.
        /// </summary>
        private Vector3 CameraRotationPivot
        {
            get { return CameraAttachPoint + CameraRotationPivotOffset; }
        }

        /// <summary>
        /// Points outwards from the point of focus.
        /// </summary>
        private Vector3 CameraDirection
        {
            get
            {
                Quaternion yawRotation = Quaternion.AngleAxis(_yaw, Vector3.up);

                // Maps pitch to the range 0 to 1 and eases it, so tilt near the pitch limits moves
                // more slowly. For example, with limits of -40 and 60 and a pitch of 10, the
                // percentage is 0.5.
                float pitchPercentage = (_pitch - _minPitch) / (_maxPitch - _minPitch);
                Quaternion pitchRotation = Quaternion.AngleAxis( Mathf.Lerp(_minPitch, _maxPitch, SmoothInterpolate.interpolate(pitchPercentage)), Vector3.right);

                return yawRotation*pitchRotation*Vector3.forward;
            }
        }

        /// <summary>
        /// This is the position that the camera is targeting.
        /// </summary>
        private Vector3 TargetCameraPosition
        {
            get { return CameraRotationPivot + CameraDirection*CameraDistance; }
        }

        #endregion

        public void Dispose()
        {
            _priorityStateMachine.OnStateActivatedEvent -= HandleStateActivatedEvent;
        }

        /// <summary>
        /// Sets the camera state to the active state.
        /// </summary>
        public void Reset(float relativeAngle)
        {
            Reset(true, relativeAngle);
        }

        /// <summary>
        /// Snaps every value to the current state with no blending. relativeAngle adds degrees to
        /// the yaw that sits directly behind the character.
        /// </summary>
        private void Reset(bool newReset, float relativeAngle)
        {
            SetValuesToActiveState();

            _followPosition = _attachTransform.position;
            _camSmoothingSmoothDamp.SetValue(_followPosition);

            // Set the smooth time and snap the Y damper before OnUpdate reads CameraAttachPoint,
            // so the first frame does not drift up from zero.
            _attachYSmoothDamp.SetSmoothTime(_ySmoothingLerper.Value);
            _attachYSmoothDamp.SetValue(_attachTransform.position.y);
            _attachYSmoothDamp.SetTarget(_attachTransform.position.y);

            _distanceSmoothDamp.SetValue(CameraDistance);

            // The yaw is measured so that _yaw points from the pivot outward behind the character,
            // which is why -forward is used.
            _yaw = GeoMath.SignedVectorAngle(Vector3.forward, -_attachTransform.forward, Vector3.up) + relativeAngle;
            _pitch = -10;

            _cameraWasReset = true;
        }

        private void SetValuesToActiveState()
        {
            IThirdPersonCameraState camState = CurrentState;

            _camDistanceLerper.SetValue(camState.CameraDistance);
            _camAttachOffsetLerper.SetValue(camState.CameraAttachOffset);
            _camOffsetLerper.SetValue(camState.CameraOffset);
            _followCamFactorLerper.SetValue(camState.FollowCamFactor);
            _ySmoothingLerper.SetValue(camState.YSmoothTime);
            // The lerper holds half the allowed yaw arc, which is used directly as the clamp limit
            // on each side.
            _yawLerper.SetValue(camState.YawRotation*0.5f);
        }

        private void BlendToActiveState()
        {
            IThirdPersonCameraState camState = CurrentState;

            _camDistanceLerper.BlendTo(camState.CameraDistance);
            _camAttachOffsetLerper.BlendTo(camState.CameraAttachOffset);
            _camOffsetLerper.BlendTo(camState.CameraOffset);
            _followCamFactorLerper.BlendTo(camState.FollowCamFactor);
            // Snapping the damper to the current follow position clears its stored velocity, so a
            // state switch does not jerk the camera.
            _camSmoothingSmoothDamp.SetValue(_followPosition); // Seems to be the only smoothing not to get messed up by a transition
            _ySmoothingLerper.BlendTo(camState.YSmoothTime);
            _yawLerper.BlendTo(camState.YawRotation*0.5f, camState.YawLerpTime);
        }

        public void AddYawPitch(float dYaw, float dPitch)
        {
            if (dYaw != 0 || dPitch != 0)
            {
                _timeSinceLastCameraAdjust = 0f;
            }

            if (ClampYaw)
            {
                // Clamp around the forward of the attach transform.
                float zeroRefYaw = GeoMath.SignedVectorAngle(Vector3.forward, -_attachTransform.forward, Vector3.up);

                // Puts the yaw offset from the reference into the range -180 to 180. For example,
                // a _yaw of 350 with a reference of 10 gives a diff of 340, which becomes -20.
                float diff = (_yaw - zeroRefYaw + 360f) % 360;
                diff = diff > 180.0f ? diff - 360.0f : diff;

                // If the limit shrinks while the yaw is outside it, this pulls the yaw back inside
                // on the next call, even when dYaw is 0.
                _yaw = zeroRefYaw + Mathf.Clamp(diff + dYaw, -_yawLerper.Value, _yawLerper.Value);
            }
            else
            {
                _yaw += dYaw;
                _yaw = NumberHelper.NormalizeAngle(_yaw);
            }

            // The angle is normalized before clamping, so a pitch of 350 becomes -10 rather than
            // being clamped to _maxPitch.
            _pitch = Mathf.Clamp(NumberHelper.NormalizeAngle(_pitch + dPitch*(InvertYAxis ? -1 : 1)), _minPitch, _maxPitch);
        }

        /// <summary>
        /// We perform the updates in an order because some calculations need certain operations
        /// to happen first.
        /// </summary>
        public void OnUpdate()
        {
            // The Y target is set before the state update, and the damper advances inside
            // UpdateStateValues.
            _attachYSmoothDamp.SetSmoothTime(_ySmoothingLerper.Value);
            _attachYSmoothDamp.SetTarget(_attachTransform.position.y);

            // The state machine may raise an activation event here, which starts new blends. The
            // lerpers must then tick in the same frame.
            _priorityStateMachine.OnUpdate();
            UpdateStateValues();

            UpdateFollowPosition();

            UpdateFollowCamera();

            // The collision cast runs only when follow is enabled, so the distance damper does not
            // advance while follow is off.
            if (CameraFollowEnabled)
            {
                _cameraTransform.position = GetCollisionCameraPosition();
            }

            if (CameraFollowLookAtEnabled)
            {
                _cameraTransform.rotation = Quaternion.LookRotation(-CameraDirection, Vector3.up);
            }

            SetPostUpdateVariables();
        }

        private void UpdateFollowPosition()
        {
            switch (CurrentState.SmoothingMethod)
            {
                case ECameraSmoothingMethod.Lerp:
                    {
                        // The factor grows with the gap, so the camera catches up faster the
                        // farther it lags. A gap of at least SmoothFactor snaps it fully. For
                        // example, a gap of 3 with a factor of 15 moves it 20% of the way. This
                        // does not depend on frame time.
                        float newFactor = Vector3.Distance(_followPosition, _attachTransform.position)/CurrentState.SmoothFactor;
                        _followPosition = Vector3.Lerp(_followPosition, _attachTransform.position, newFactor);
                        break;
                    }
                case ECameraSmoothingMethod.SmoothDamp:
                    {
                        _camSmoothingSmoothDamp.SetSmoothTime(CurrentState.SmoothFactor);

                        _camSmoothingSmoothDamp.SetTarget(_attachTransform.position);
                        _camSmoothingSmoothDamp.OnUpdate();
                        _followPosition = _camSmoothingSmoothDamp.Value;
                        break;
                    }
            }
        }

        /// <summary>
        /// Ticks the state lerpers, including the follow cam factor lerper, so their blends
        /// progress each frame.
        /// </summary>
        private void UpdateStateValues()
        {
            float deltaTime = Time.deltaTime;

            _camDistanceLerper.OnUpdate(deltaTime);
            _camAttachOffsetLerper.OnUpdate(deltaTime);
            _camOffsetLerper.OnUpdate(deltaTime);
            _followCamFactorLerper.OnUpdate(deltaTime);
            _ySmoothingLerper.OnUpdate(deltaTime);
            _attachYSmoothDamp.OnUpdate();
            _yawLerper.OnUpdate(deltaTime);
        }

        private void UpdateFollowCamera()
        {
            if (!_cameraWasReset && CurrentState.FollowCamFactor > 0)
            {
                // First find the appropriate yaw
                float newYaw = GetFollowTargetYaw();

                // Apply the new yaw slowly based on the factor
                Vector3 currentVelocity = _motionSystem.SmoothVelocity;
                currentVelocity.y = 0;

                // A MaxFollowCamSpeed of 0 turns off speed scaling. Otherwise, swing strength
                // rises from 0 at MinFollowCamSpeed to 1 at MaxFollowCamSpeed. With the default
                // values of 2.25 and 2.5, the camera barely swings below walking speed.
                float mag = CurrentState.MaxFollowCamSpeed == 0
                    ? 1f
                    : Mathf.InverseLerp(CurrentState.MinFollowCamSpeed, CurrentState.MaxFollowCamSpeed, currentVelocity.magnitude);

                // Once the user starts adjusting the camera during gameplay, we should notice it first, and stop
                // moving the camera for them. Gradually blend out the follow cam factor if the player is controlling
                // the camera for a certain amount of time.
                float followCamBlendOut = Mathf.InverseLerp(_camAdjustFollowCamDelay, _camAdjustFollowCamDelay + _camAdjustFollowCamBlendDuration, _timeSinceLastCameraAdjust);

                _yaw = Mathf.LerpAngle(_yaw, newYaw, _followCamFactorLerper.Value*mag*followCamBlendOut);
            }
        }

        /// <summary>
        /// Gets the yaw that the camera should swing back to.
        /// </summary>
        private float GetFollowTargetYaw()
        {
            // Uses last frame's camera position relative to the new pivot, so the swing target
            // trails the character's movement. A zero flat vector falls back to the direction
            // behind the pivot.
            Vector3 oldFlatVector = _oldNonOffsetCamPos - CameraAttachPoint;
            oldFlatVector.y = 0;
            if (oldFlatVector == Vector3.zero)
            {
                oldFlatVector = -Vector3.forward;
            }

            Vector3 newPoint = CameraAttachPoint + oldFlatVector;

            return GeoMath.SignedVectorAngle(Vector3.forward, newPoint - CameraAttachPoint, Vector3.up);
        }

        /// <summary>
        /// Figures out our camera's new position.
        /// Assumes the current camera transform is where it should be.
        /// </summary>
        private Vector3 GetCollisionCameraPosition()
        {
            Vector3 origin = CollisionCameraAttachPoint;

            // If we want the camera at distance 0, we don't need to check anything.
            if (TargetCameraPosition == CollisionCameraAttachPoint)
            {
                return TargetCameraPosition;
            }

            Vector3 direction = TargetCameraPosition - CollisionCameraAttachPoint;
            float distance = direction.magnitude;
            direction.Normalize();

            RaycastHit hit;

            // First test whether to just keep our distance low.
            if (Physics.SphereCast(origin, _largeCollisionSphereRadius, direction, out hit, distance, _collisionMask, QueryTriggerInteraction.Ignore))
            {
                distance = hit.distance;
            }

            // Bring the camera up to be as close as possible.
            if (Physics.SphereCast(origin, _smallCollisionSphereRadius, direction, out hit, distance, _collisionMask, QueryTriggerInteraction.Ignore))
            {
                if (hit.distance < _distanceSmoothDamp.Value)
                {
                    _distanceSmoothDamp.SetValue(hit.distance);
                }
            }

            _distanceSmoothDamp.SetTarget(distance);
            _distanceSmoothDamp.OnUpdate();

            return origin + direction*_distanceSmoothDamp.Value;
        }

        private void SetPostUpdateVariables()
        {
            // Taken without the rotation pivot offset or collision, so the next frame's swing
            // target measures only movement of the pivot.
            _oldNonOffsetCamPos = CameraAttachPoint + CameraDirection*CameraDistance;
            _cameraWasReset = false;

            // Note! This needs to be here to be right, called last in the OnUpdate method of ThirdPersonCamera
            _timeSinceLastCameraAdjust += Time.deltaTime;
        }

        public void OnDrawGizmos()
        {
            Gizmos.DrawLine(CameraAttachPoint, TargetCameraPosition);
            Gizmos.DrawWireSphere(CameraAttachPoint, 0.05f);
            Gizmos.DrawWireSphere(CameraRotationPivot, 0.05f);
            Gizmos.DrawWireSphere(TargetCameraPosition, 0.05f);

            Gizmos.color = Color.red;
            // GetCollisionCameraPosition advances the distance damper, so drawing gizmos changes
            // the camera's state.
            Gizmos.DrawLine(CollisionCameraAttachPoint, GetCollisionCameraPosition());
            Gizmos.DrawWireSphere(CameraRotationPivot, 0.05f);
            Gizmos.DrawWireSphere(GetCollisionCameraPosition(), 0.05f);
        }

        #region Event handling

        private void HandleStateActivatedEvent(IThirdPersonCameraState newState)
        {
            BlendToActiveState();
        }

        #endregion
    }
}
