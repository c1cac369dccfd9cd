/*
 * Drives a CharacterController from a priority state machine of motion states. Each frame it
 * combines the animator's root motion with a separately integrated velocity made of gravity, a
 * grounded press-down or an explicit override. Animator move events store the root-motion deltas,
 * and OnLateUpdate consumes them once per frame. OnLateUpdate moves the controller, refreshes
 * grounding, applies rotation, updates input and the smoothed velocity, pushes off edges and
 * writes animator parameters. It then records the ground object so the character follows it if it
 * moves. Active states can reshape velocity, root motion and grounding through their Modify hooks.
 */
using System;
using UnityEngine;
using com.ootii.Helpers;
using Dravotec.Common.PriorityStateMachine;

namespace Dravotec.AV_Origin
{
    public class CharacterMotionSystem :
        PriorityStateMachine<ICharacterMotionState>,
        ICharacterMotionSystem
    {
        /// <summary>
        /// The second grounding cast uses a sphere a quarter of the controller radius.
        /// </summary>
        private const float GROUNDED_SMALL_SHERE_RADIUS_FACTOR = 0.25f;
        /// <summary>
        /// Extra reach added below the small sphere so slopes and steps still count as ground.
        /// </summary>
        private const float GROUNDED_HEIGHT_OFFSET = 0.35f;
        private const float EDGE_PUSH_FACTOR = 1.5f;
        /// <summary>
        /// Used as the airborne time before edge push applies, as the smoothing time of the
        /// velocity smoother and as extra length on the blocked-direction raycast.
        /// </summary>
        private const float EDGE_PUSH_NON_GROUNDED_DELAY = 0.1f;

        private readonly CharacterController _characterController;
        private readonly AnimatorWrapper _animatorWrapper;
        private readonly Transform _characterControllerTransform;
        private readonly LayerMask _collisionLayers;
        private readonly Vector3 _gravity;
        private readonly bool _forceGrounded;
        private readonly float _extraRotationSpeed;
        private readonly string _idleStateName;
        private readonly MountToPointController _mountToPointController;
        private readonly ICharacterInputController _characterInputController;
        private readonly Vector3SmoothDampWrapper _velocitySmoothDampWrapper;

        /// <summary>
        /// Pending velocity from SetVelocity, consumed by the next UpdateVelocity.
        /// </summary>
        private Vector3 _newVelocity;
        private bool _overrideVelocity;

        /// <summary>
        /// Velocity not coming from animation: gravity, grounded press-down or an override. It is
        /// integrated across frames and passed through the active state each late update.
        /// </summary>
        private Vector3 _currentNonRootMotionVelocity;
        /// <summary>
        /// Overwritten by each animator move event, while the rotation delta below is multiplied
        /// in. Both are reset after OnLateUpdate uses them.
        /// </summary>
        private Vector3 _rootMotionDelta;
        private Quaternion _rootMotionRotationDelta = Quaternion.identity;

        /// <summary>
        /// Captured at construction as the base that SetCharacterControllerHeight scales.
        /// </summary>
        private float _defaultCharacterControllerHeight;
        private Vector3 _defaultCharacterControllerCenter;

        /// <summary>
        /// Ground object and its position at the end of the last grounded frame. If it has moved
        /// since then, the character is carried with it.
        /// </summary>
        private Transform _groundTransform;
        private Vector3 _groundPosition;
        private Vector3 _groundLocalPosition;
        /// <summary>
        /// Lets a switch from a non-colliding state to a colliding one snap the character to the
        /// ground first.
        /// </summary>
        private bool _prevUsedCollision;
        /// <summary>
        /// Set by MoveToGround, counted as grounded by UpdateGrounded, and cleared at the end of
        /// OnLateUpdate.
        /// </summary>
        private bool _wasSetToGround = false;
        /// <summary>
        /// Makes the first late update after Reset skip movement.
        /// </summary>
        private bool _wasReset = false;
        private bool _isGrounded = true;
        private bool _wasGrounded = true;
        private float _nonGroundedTime;
        private RaycastHit _groundRaycastHit;
        private RaycastHit _raycastHit;

        /// <summary>
        /// One instance is reused for every trigger event, so a handler that keeps it will see
        /// later colliders.
        /// </summary>
        private readonly ColliderEventArgs _cachedColliderEventArgs = new ColliderEventArgs();

        public event EventHandler<ColliderEventArgs> OnTriggerEnteredEvent;
        public event EventHandler<ColliderEventArgs> OnTriggerStayEvent;

        #region Getters and Setters

        public CharacterController CharacterController
        {
            get
            {
                return _characterController;
            }
        }

        public AnimatorWrapper AnimatorWrapper
        {
            get
            {
                return _animatorWrapper;
            }
        }

        public MountToPointController MountToPointController
        {
            get { return _mountToPointController; }
        }

        public Transform CharacterControllerTransform
        {
            get
            {
                return _characterControllerTransform;
            }
        }

        public LayerMask CollisionLayers
        {
            get
            {
                return _collisionLayers;
            }
        }

        public Vector3 Gravity
        {
            get
            {
                return _gravity;
            }
        }

        public bool IsGrounded
        {
            get
            {
                return _isGrounded;
            }
        }

        public bool WasGrounded
        {
            get
            {
                return _wasGrounded;
            }
        }

        public Vector3 Velocity
        {
            get; private set;            
        }

        public Vector3 SmoothVelocity
        {
            get
            {
                return _velocitySmoothDampWrapper.Value;
            }
        }

        /// <summary>
        /// Example: center y 1, height 2, radius 0.5 gives the top center 1.5 above the position;
        /// the bottom property gives 0.5.
        /// </summary>
        public Vector3 CharacterControllerTopSphereCenter
        {
            get
            {
                return _characterControllerTransform.position + _characterController.center + _characterController.height * 0.5f * Vector3.up - _characterController.radius * Vector3.up;
            }
        }

        public Vector3 CharacterControllerBottomSphereCenter
        {
            get
            {
                return _characterControllerTransform.position + _characterController.center - _characterController.height * 0.5f * Vector3.up + _characterController.radius * Vector3.up;
            }
        }

        public ICharacterInputController CharacterInputController
        {
            get { return _characterInputController; }
        }

        public bool UseInput { get; set; }

        public bool AcceptsInput
        {
            get
            {
                return UseInput && _characterInputController.UseInput;
            }
        }

        public bool RunEnabled { get; set; }
        
        public bool JumpEnabled { get; set; }

        /// <summary>
        /// True while the mount controller is moving the character to a point.
        /// </summary>
        public bool HasQueuedAction
        {
            get
            {
                return _mountToPointController.IsMountingToPoint;
            }
        }

        public string GroundSurfaceType
        {
            // Tag of the collider from the last ground cast, or empty when that cast hit nothing.
            get { return _groundRaycastHit.collider == null? string.Empty : _groundRaycastHit.collider.tag; }
        }

        #endregion

        public CharacterMotionSystem(
            CharacterController characterController, 
            AnimatorWrapper animatorWrapper, 
            Transform relativeInputTransform, 
            LayerMask collisionLayers, 
            Vector3 gravity,
            ICharacterInputController inputController,
            bool forceGrounded,
            float extraRotationSpeed,
            string idleStateName)
        {
            // Collision layers and gravity are value types, so only reference arguments are
            // checked.
            if (characterController == null)
                throw new ArgumentNullException("characterController");

            if (animatorWrapper == null)
                throw new ArgumentNullException("animatorWrapper");

            if (relativeInputTransform == null)
                throw new ArgumentNullException("relativeInputTransform");

            if (inputController == null)
                throw new ArgumentNullException("inputController");
            
            _characterController = characterController;
            _animatorWrapper = animatorWrapper;
            _characterControllerTransform = characterController.transform;
            
            _collisionLayers = collisionLayers;
            _gravity = gravity;
            _mountToPointController = new MountToPointController(animatorWrapper, CharacterControllerTransform, 0);
            _characterInputController = inputController;
            _velocitySmoothDampWrapper = new Vector3SmoothDampWrapper(EDGE_PUSH_NON_GROUNDED_DELAY);

            _defaultCharacterControllerHeight = characterController.height;
            _defaultCharacterControllerCenter = characterController.center;

            _forceGrounded = forceGrounded;
            _extraRotationSpeed = extraRotationSpeed;
            _idleStateName = idleStateName;

            animatorWrapper.OnAnimatorMoveEvent += HandleAnimatorMoveEvent;

            UseInput = true;
            RunEnabled = true;
            JumpEnabled = true;

            // Called last because Reset uses the input controller, the animator and the default
            // sizes set above.
            Reset();
        }

        public void Reset()
        {
            _wasReset = true;

            // Snaps to the ground, clears input and forces the idle state before grounding and
            // animator parameters are recomputed.
            MoveToGround();
            CharacterInputController.Reset();

            AnimatorWrapper.Animator.Play(_idleStateName);

            UpdateGrounded();
            UpdateAnimatorParams();
        }

        public override void AddState(ICharacterMotionState state)
        {
            // The state is bound to this system before the base class registers it.
            state.Initialize(this);
            base.AddState(state);
        }

        /// <summary>
        /// Keeps the capsule bottom in place: default height 2 and center y 1 at fraction 0.5 gives
        /// height 1 and center y 0.5, and both have their bottom at 0.
        /// </summary>
        public void SetCharacterControllerHeight(float fraction)
        {
            CharacterController.height = _defaultCharacterControllerHeight * fraction;
            CharacterController.center = new Vector3(_defaultCharacterControllerCenter.x, _defaultCharacterControllerCenter.y * fraction, _defaultCharacterControllerCenter.z);
        }

        /// <summary>
        /// Replaces the integrated velocity on the next UpdateVelocity, skipping that frame's
        /// gravity step, and moves the smoother straight to the new value.
        /// </summary>
        public void SetVelocity(Vector3 velocity)
        {
            _newVelocity = velocity;
            _overrideVelocity = true;
            Velocity = velocity;
            _velocitySmoothDampWrapper.SetValue(velocity);
        }

        public override void OnUpdate ()
        {
            base.OnUpdate();
        }

        public void OnLateUpdate()
        {
            // A zero deltaTime would make the velocity division below undefined, so paused frames
            // do nothing.
            if (ActiveState == null || Time.deltaTime == 0f)
                return;

            // Carries the character along with a ground object that moved since the last frame,
            // using the local offset stored then.
            if (_wasGrounded && _groundTransform != null && _groundPosition != _groundTransform.position)
            {
                CharacterControllerTransform.position = _groundTransform.TransformPoint(_groundLocalPosition);
            }

            _mountToPointController.OnUpdate();

            UpdateVelocity();
            _currentNonRootMotionVelocity = ActiveState.ModifyNonRootMotionVelocity(_currentNonRootMotionVelocity);
            // Example: root delta (0,0,0.05) plus velocity (0,-2,0) over 0.02 s gives delta
            // (0,-0.04,0.05) and velocity (0,-2,2.5).
            var finalDelta = _rootMotionDelta + _currentNonRootMotionVelocity * Time.deltaTime;
            var finalVelocity = finalDelta / Time.deltaTime;

            // Movement happens only for a nonzero delta, when the input controller allows root
            // motion, and not right after Reset.
            if (finalDelta != Vector3.zero && _characterInputController.UseRootMotion && !_wasReset)
            {
                if (ActiveState.UseCollisionDetecton && CharacterController.enabled && _characterInputController.UseCollisionDetection)
                {
                    if (!_prevUsedCollision && IsGrounded)
                        MoveToGround();

                    var prevPosition = CharacterControllerTransform.position;
    

                    CharacterController.Move(finalDelta);

                    // The speed is capped at the intended speed, so being pushed by collisions
                    // never reports more speed than was asked for.
                    Velocity = CharacterController.velocity.normalized * Mathf.Min(CharacterController.velocity.magnitude, finalVelocity.magnitude);

                    var newYVelocity = Mathf.Min(Velocity.y, finalVelocity.y);

                    // While grounded, the reported velocity has no downward part.
                    if (IsGrounded)
                        newYVelocity = Mathf.Max(0, newYVelocity);

                    Velocity = new Vector3(Velocity.x, newYVelocity, Velocity.z);

                    // Undoes a move that produced over ten times the intended speed. For an
                    // intended 2 m/s, anything above 20 m/s is rejected, followed by a ground snap
                    // and zero velocity.
                    if (CharacterController.velocity.magnitude > finalVelocity.magnitude * 10)
                    {
                        CharacterControllerTransform.position = prevPosition;

                        MoveToGround();
                        Velocity = Vector3.zero;
                    }

                }
                else
                {
                    // States without collision move the transform directly and report the intended
                    // velocity unchanged.
                    CharacterControllerTransform.position += finalDelta;

                    Velocity = finalVelocity;
                }
            }
            _wasReset = false;

            UpdateGrounded();
            _prevUsedCollision = ActiveState.UseCollisionDetecton;

            // Applies the accumulated root rotation and then keeps only yaw, so the character
            // always stays upright.
            var rotationDelta = CharacterControllerTransform.rotation * _rootMotionRotationDelta;

            var rotationDirection = rotationDelta * Vector3.forward;
            rotationDirection.y = 0f;
            CharacterControllerTransform.rotation = Quaternion.LookRotation(rotationDirection, Vector3.up);

            _rootMotionDelta = Vector3.zero;
            _rootMotionRotationDelta = Quaternion.identity;

            // On leaving the ground, the horizontal and upward motion carry into the air, while
            // downward speed is dropped.
            if (_wasGrounded && !IsGrounded)
            {
                _currentNonRootMotionVelocity = Velocity;

                if (_currentNonRootMotionVelocity.y < 0)
                    _currentNonRootMotionVelocity.y = 0;
            }

            UpdateExtraRotation();

            _characterInputController.OnUpdate(UseInput);
            // The smoother chases this frame's velocity, which SmoothVelocity and the fall-speed
            // parameter read.
            _velocitySmoothDampWrapper.SetTarget(Velocity);
            _velocitySmoothDampWrapper.OnUpdate();

            UpdateEdgePush();
            UpdateAnimatorParams();

            _wasGrounded = IsGrounded;

            // The ground object is only recorded from a real cast hit; forced or snapped grounding
            // without a hit clears it.
            if (_wasGrounded)
            {
				if(_groundRaycastHit.collider != null)
			    {
	                _groundTransform = _groundRaycastHit.collider.transform;
                    _groundPosition = _groundTransform.position;
                    _groundLocalPosition = _groundTransform.InverseTransformPoint(CharacterControllerTransform.position);
	            }
	            else
	            {
	            	_groundTransform = null;
	            }
            }
            _wasSetToGround = false;
        }

        private void UpdateVelocity()
        {
            // An override is used once and then cleared, replacing gravity for that frame.
            if (_overrideVelocity)
            {
                _currentNonRootMotionVelocity = _newVelocity;
                _newVelocity = Vector3.zero;
                _overrideVelocity = false;
                return;
            }
                
            _currentNonRootMotionVelocity += Gravity*Time.deltaTime;

            if (IsGrounded)
            {
                // While grounded, gravity is replaced by a downward speed that moves exactly
                // stepOffset in one frame, for example 0.3 / 0.02 s = -15 m/s.
                _currentNonRootMotionVelocity = new Vector3(0.0f, -CharacterController.stepOffset/Time.deltaTime, 0.0f);
            }
        }

        private void UpdateGrounded()
        {
            // Forced grounding or a snap this frame count before any physics cast, and the active
            // state has the final say.
            var newIsGrounded = _forceGrounded || _wasSetToGround || PhysicsCastGrounded(out _groundRaycastHit);
            
            if (ActiveState != null)
                newIsGrounded = ActiveState.ModifyIsGrounded(newIsGrounded);

            _isGrounded = newIsGrounded;

            if (_isGrounded)
            {
                _nonGroundedTime = 0.0f;
            }
            else
            {
                _nonGroundedTime += Time.deltaTime;
            }
        }

        private bool PhysicsCastGrounded(out RaycastHit raycastHit)
        {
            // A broad cast from 1 unit above the bottom sphere reaching 0.1 below it, or the
            // controller's own isGrounded, gates the narrow cast. Only the narrow cast decides the
            // result and fills the hit.
            if(Physics.SphereCast(CharacterControllerBottomSphereCenter + Vector3.up * 1f, _characterController.radius, Vector3.down, out raycastHit, 1.1f, _collisionLayers) || CharacterController.isGrounded)
            {
	            var smallRadius = _characterController.radius * GROUNDED_SMALL_SHERE_RADIUS_FACTOR;
	            // Example: radius 0.5 and skin 0.08 give a small radius of 0.125 and a reach of
	            // 0.5 - 0.125 + 0.08 + 0.35 = 0.805.
	            return Physics.SphereCast(CharacterControllerBottomSphereCenter, smallRadius, Vector3.down, out raycastHit, _characterController.radius - smallRadius + _characterController.skinWidth + GROUNDED_HEIGHT_OFFSET, _collisionLayers);
	        }

            return false;
        }

        private void UpdateExtraRotation()
        {
            var layerWrapper = AnimatorWrapper.GetLayerWrapper(0);
            var stateInfo = layerWrapper.CurrentStateInfo;

            // Extra turning applies only in grounded or crouch movement states on layer 0, outside
            // transitions.
            if (stateInfo.IsState(MotionSystemConfig.STATE_IDS_BASED_MOVEMENT) || 
                stateInfo.IsState(MotionSystemConfig.STATE_IDS_CROUCH_MOVEMENT))
            {
                if (!layerWrapper.IsInTransition)
                {
                    var rotationAngle = NumberHelper.GetHorizontalAngle(
                        _characterControllerTransform.forward,
                        _characterInputController.TargetDirection);

                    // The turn speed grows with the angle and is capped at full speed from 90
                    // degrees, because Lerp clamps. For 45 degrees, a speed of 180 and dt 0.02,
                    // the step is 0.02 * 90 = 1.8 degrees.
                    rotationAngle = Mathf.Sign(rotationAngle) *
                        Mathf.Min(
                            Mathf.Abs(rotationAngle),
                            Time.deltaTime * Mathf.Lerp(0, _extraRotationSpeed, Mathf.Abs(rotationAngle) / 90));

                    _characterControllerTransform.Rotate(Vector3.up, rotationAngle, Space.World);
                }
            }
        }

        private void UpdateAnimatorParams()
        {
            _animatorWrapper.Animator.SetFloat(MotionSystemConfig.PARAM_INPUT_DIRECTION, _characterInputController.RelativeInputDirectionAngle / 180);

            if (_characterInputController.HasInput)
            {
                // Updated only while there is input, so the animator keeps the last turn angle
                // otherwise.
                _animatorWrapper.Animator.SetFloat(MotionSystemConfig.PARAM_INPUT_TURN_ANGLE, _characterInputController.RelativeInputDirectionAngle);
            }

            _animatorWrapper.Animator.SetFloat(MotionSystemConfig.PARAM_INPUT_DIRECTION_ABS, Mathf.Abs(_characterInputController.RelativeInputDirectionAngle / 180));
            _animatorWrapper.Animator.SetFloat(MotionSystemConfig.PARAM_INPUT_MAGNITUDE, _characterInputController.SmoothInputMagnitude);
            _animatorWrapper.Animator.SetBool(MotionSystemConfig.PARAM_INPUT_RUN, RunEnabled && _characterInputController.IsRunning);
            _animatorWrapper.Animator.SetBool(MotionSystemConfig.PARAM_INPUT_TURN_IN_PLACE, _characterInputController.TurnInPlace);
            _animatorWrapper.Animator.SetBool(MotionSystemConfig.PARAM_INPUT_MOVEMENT, _characterInputController.Movement);
            _animatorWrapper.Animator.SetFloat(MotionSystemConfig.PARAM_INPUT_MAGNITUDE_X, _characterInputController.InputMagnitudeX);
            _animatorWrapper.Animator.SetFloat(MotionSystemConfig.PARAM_INPUT_MAGNITUDE_Y, _characterInputController.InputMagnitudeY);
            // True if grounded this frame or the last, so a single missed grounding frame does not
            // flip the parameter.
            _animatorWrapper.Animator.SetBool(MotionSystemConfig.PARAM_IS_BASED, _wasGrounded || IsGrounded);
            _animatorWrapper.Animator.SetFloat(MotionSystemConfig.PARAM_FALL_SPEED, SmoothVelocity.y);
            
            // A ray from 1 unit above the feet along the input direction, reaching the radius plus
            // 0.1, marks that direction as blocked.
            _animatorWrapper.Animator.SetBool(MotionSystemConfig.PARAM_INPUT_DIRECTION_BLOCKED, Physics.Raycast(_characterControllerTransform.position + Vector3.up, _characterInputController.RelativeInputDirection, _characterController.radius + EDGE_PUSH_NON_GROUNDED_DELAY, _collisionLayers));
        }

        private void UpdateEdgePush()
        {
            // Edge push runs only after at least 0.1 s airborne in a colliding state, when the
            // full-radius sphere touches something within 0.025 below.
            if (ActiveState.UseCollisionDetecton && _nonGroundedTime >= EDGE_PUSH_NON_GROUNDED_DELAY && CharacterController.enabled && !IsGrounded && !_wasGrounded && Physics.SphereCast(CharacterControllerBottomSphereCenter, _characterController.radius, Vector3.down, out _raycastHit, 0.025f, _collisionLayers) && _raycastHit.collider != null)
            {
                // The horizontal direction from the contact to the sphere center points away from
                // the edge, and the push moves 1.5 units per second along it.
                var hitNormal = CharacterControllerBottomSphereCenter - _raycastHit.point;
                hitNormal.y = 0;

                if (hitNormal != Vector3.zero)
                {
                    hitNormal.Normalize();

                    var edgePushDelta = hitNormal * Time.deltaTime * EDGE_PUSH_FACTOR;

                    CharacterController.Move(edgePushDelta);

                    // Velocity heading back toward the edge is cleared so the character does not
                    // keep catching on it.
                    if (Vector3.Angle(_currentNonRootMotionVelocity, hitNormal) > 90)
                    {
                        _currentNonRootMotionVelocity = Vector3.zero;
                    }
                }
            }
        }

        public void MoveToGround()
        {
            var hit = new RaycastHit();
            var movementDirection = Vector3.up;
            var castDirection = Vector3.down;

            // Casts a capsule, widened by the skin width, from 1 unit up down to 1.35. On a hit,
            // the character is placed 0.01 above it; for example, a hit distance of 1.2 moves it
            // down 0.19. With no hit, nothing changes.
            if (Physics.CapsuleCast(CharacterControllerTopSphereCenter + movementDirection, CharacterControllerBottomSphereCenter + movementDirection, CharacterController.radius + CharacterController.skinWidth, castDirection, out hit, 1.35f, _collisionLayers))
            {
                CharacterControllerTransform.position = CharacterControllerTransform.position + movementDirection + castDirection * hit.distance + new Vector3(0, 0.01f, 0);
                _wasSetToGround = true;
            }

        }

        public void OnTriggerEnter(Collider other)
        {
            // The shared args object is refilled before each raise.
            _cachedColliderEventArgs.SetCollider(other);

            EventHelper.RaiseEvent(this, OnTriggerEnteredEvent, _cachedColliderEventArgs);
        }

        public void OnTriggerStay(Collider other)
        {
            _cachedColliderEventArgs.SetCollider(other);

            EventHelper.RaiseEvent(this, OnTriggerStayEvent, _cachedColliderEventArgs);
        }

        private void HandleAnimatorMoveEvent(object sender, AnimatorEventArgs e)
        {
            if (ActiveState == null)
                return;

            // Each animator move event replaces the position delta but multiplies into the
            // rotation delta.
            _rootMotionDelta = ActiveState.ModifyRootMotionVelocity(e.Animator.deltaPosition);

            _rootMotionRotationDelta *= ActiveState.ModifyRootMotionRotation(e.Animator.deltaRotation);
        }
    }
}
