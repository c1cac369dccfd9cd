/*
 * Handles hanging from bars and hopping up ledges. Trigger enter and stay events from the motion
 * system start an attach when no higher-priority state is active and the character has been back
 * on the ground since its last hang. ValidateHang sorts the height and facing into categories, and
 * the code then sets the hang-attach or ledge-attach animator parameters. The state activates once
 * the animator reaches or blends into an attach or ledge state. Ground attaches and ledges are
 * aligned with Animator.MatchTarget on state-change events, while air attaches move the transform
 * directly over 0.1 or 0.2 seconds. While active, OnUpdate feeds the animator the distances to the
 * hang's ends and the climb and release inputs. Deactivation follows leaving the detach state, or
 * having no hang, ledge or transition left.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    ///     Controls the hanging and ledge hanging movements.
    /// </summary>
    public class HangCharacterMotionState
        : BaseCharacterMotionState
    {
        // Dependencies
        private readonly BasedCharacterMotionState m_BasedMotionState;

        /// <summary>
        /// Used only by CanClimbUp's headroom sphere cast.
        /// </summary>
        private readonly int m_CollisionLayerMask;

        // State
        private IHangable m_CurrentHangable;

        /// <summary>
        /// Height and angle categories from ValidateHang, sent to the animator as integers. Height
        /// category 2 also selects the force-climb offset and the shorter 0.1 s air move.
        /// </summary>
        private int m_HeightCategory;

        private int m_AngleCategory;

        /// <summary>
        /// Fixed time of the last successful attach. OnUpdate clears the attach bools in any fixed
        /// step other than this one. Trigger-stay re-runs the attach every physics step until
        /// activation, so the bools stay set only while a valid attach keeps being found.
        /// </summary>
        private float m_AttachActivateTime;

        /// <summary>
        /// Set when the animator leaves a detach state; it forces TestDeactivate true even if a
        /// hang state is still reported.
        /// </summary>
        private bool m_ShouldDetachHang;

        /// <summary>
        /// When true, OnAttachStateEntered skips MatchTarget, because the air attach already moves
        /// the transform itself.
        /// </summary>
        private bool m_IsMountingFromAir;

        private Vector3 m_FromMatchTargetPosition;

        private Vector3 m_ToMatchTargetPosition;

        private Quaternion m_FromMatchTargetRotation;

        private Quaternion m_ToMatchTargetRotation;

        /// <summary>
        /// Progress of the air move. It rises by deltaTime / m_HangAttachAirTime each update and
        /// ends the move at 1.
        /// </summary>
        private float m_CurrentMatchTargetProgress;

        private bool m_IsMatchTargeting;

        private float m_HangAttachAirTime;

        /// <summary>
        /// Starts true so the first hang is allowed. Activate clears it, and OnUpdate sets it again
        /// only after landing in idle, based movement or crouch movement, so letting go cannot
        /// immediately re-grab through trigger-stay.
        /// </summary>
        private bool m_BecameGroundedAfterHang = true;

        public HangCharacterMotionState(BasedCharacterMotionState basedMotionState, int collisionLayerMask)
            : base(20)
        {
            if (basedMotionState == null)
            {
                throw new System.ArgumentNullException("basedMotionState");
            }

            m_BasedMotionState   = basedMotionState;
            m_CollisionLayerMask = collisionLayerMask;
        }

        /// <summary>
        /// Reads m_CurrentHangable, so it is only valid once a hangable has been stored.
        /// </summary>
        private float HangFraction
        {
            get { return m_CurrentHangable.GetHangFraction(MotionSystem.CharacterControllerTransform.position); }
        }

        public IHangable CurrentHangable
        {
            get { return m_CurrentHangable; }
        }

        // new members

        public HangableBehaviour.EHangType HangType { get; private set; }

        public override bool UseCollisionDetecton
        {
            get { return false; }
        }

        private bool IsInIdleState
        {
            get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_ID_HANG_IDLE); }
        }

        private bool IsInShimmyState
        {
            get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_HANG_SHIMMY); }
        }

        /// <summary>
        /// Attach and detach states count as hanging, so the state does not drop out during those
        /// animations.
        /// </summary>
        private bool IsInHangState
        {
            get
            {
                return (IsInIdleState ||
                        IsInShimmyState ||
                        CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_HANG_ATTACH) ||
                        CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_HANG_DETACH));
            }
        }

        private bool IsInLedgeState
        {
            get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_LEDGES); }
        }

        private bool IsInClimbUpState
        {
            get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_HANG_CLIMB_UP); }
        }

        public override void Initialize(ICharacterMotionSystem motionSystem)
        {
            base.Initialize(motionSystem);

            motionSystem.OnTriggerEnteredEvent += HandleTriggerEvent;
            motionSystem.OnTriggerStayEvent += HandleTriggerEvent;
        }

        // overrides

        public override bool TestActivate()
        {
            // Entry happens only through an attach or ledge state, or a transition into one. Idle
            // and shimmy states keep the state active but never start it.
            return (CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_HANG_ATTACH) ||
                    (AnimatorLayerWrapper.IsInTransition &&
                     (AnimatorLayerWrapper.NextStateInfo.IsState(MotionSystemConfig.STATE_IDS_HANG_ATTACH) ||
                      AnimatorLayerWrapper.NextStateInfo.IsState(MotionSystemConfig.STATE_IDS_LEDGES))) ||
                    IsInLedgeState);
        }

        public override bool TestDeactivate()
        {
            // While any blend is under way the state stays active, to avoid dropping out
            // mid-transition.
            return m_ShouldDetachHang || (!IsInHangState &&
                                          !IsInLedgeState &&
                                          !AnimatorLayerWrapper.IsInTransition);
        }

        public override void Activate()
        {
            base.Activate();

            m_ShouldDetachHang = false;

            m_BecameGroundedAfterHang = false;

            // Animator state changes are handled only while active; this subscription is undone in
            // Deactivate.
            AnimatorLayerWrapper.OnAnimatorStateChangedEvent += HandleAnimatorStateChangedEvent;

            // Called directly because the animator may already be in the attach state before this
            // subscription exists.
            OnAttachStateEntered();
        }

        public override void Deactivate()
        {
            base.Deactivate();

            m_ShouldDetachHang = false;
            // Clearing the hangable stops OnUpdate's hang branch and any later HangFraction use
            // until the next attach.
            m_CurrentHangable  = null;

            m_IsMatchTargeting = false;

            AnimatorLayerWrapper.OnAnimatorStateChangedEvent -= HandleAnimatorStateChangedEvent;

            // Clears the input bools so a stale climb or release request cannot carry into the
            // next hang.
            Animator.SetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE, false);
            Animator.SetBool(MotionSystemConfig.PARAM_INPUT_CANCEL, false);
        }

        public override void OnUpdate()
        {
            if (IsActive &&
                m_CurrentHangable != null)
            {
                var hangLength = m_CurrentHangable.GetHangLength();
                // Example: with a hang length of 4 and a fraction of 0.25, the left distance is 1
                // and the right distance is 3.
                Animator.SetFloat(MotionSystemConfig.PARAM_HANG_LEFT_DISTANCE, HangFraction * hangLength);
                Animator.SetFloat(MotionSystemConfig.PARAM_HANG_RIGHT_DISTANCE, (1 - HangFraction) * hangLength);

                if (InputCacher.GetButtonDown("HangClimbUp"))
                {
                    // A climb request reaches the animator only when CanClimbUp finds headroom;
                    // otherwise the bool is sent false.
                    Animator.SetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE, CanClimbUp());
                }
                else
                {
                    Animator.SetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE, false);
                }

                Animator.SetBool(MotionSystemConfig.PARAM_INPUT_CANCEL, InputCacher.GetButtonDown("HangRelease"));
            }
            else if (MotionSystem.IsGrounded && !m_BecameGroundedAfterHang)
            {
                // Only these grounded movement states re-arm hanging; being grounded in some other
                // state does not.
                if (m_BasedMotionState.IsInIdleState ||
                    m_BasedMotionState.IsInBasedMovementState ||
                    m_BasedMotionState.IsInCrouchMovementState)
                {
                    m_BecameGroundedAfterHang = true;
                }
            }

            if (m_IsMatchTargeting)
            {
                // Example: with an air time of 0.2 s and deltaTime 0.02, the move takes 10
                // updates.
                m_CurrentMatchTargetProgress += Time.deltaTime / m_HangAttachAirTime;

                var interpAmount = SmoothInterpolate.interpolate(m_CurrentMatchTargetProgress);

                MotionSystem.CharacterControllerTransform.position = Vector3.Lerp(m_FromMatchTargetPosition,
                                                                                  m_ToMatchTargetPosition,
                                                                                  interpAmount);
                MotionSystem.CharacterControllerTransform.rotation = Quaternion.Slerp(m_FromMatchTargetRotation,
                                                                                      m_ToMatchTargetRotation,
                                                                                      interpAmount);

                if (m_CurrentMatchTargetProgress >= 1f)
                {
                    m_IsMatchTargeting = false;
                }
            }

            // Exact comparison against the fixed time recorded in TryAttachHang, so the bools live
            // only within that fixed step.
            if (m_AttachActivateTime != Time.fixedTime)
            {
                Animator.SetBool(MotionSystemConfig.PARAM_HANG_ATTACH, false);
                Animator.SetBool(MotionSystemConfig.PARAM_HANG_ATTACH_AIR, false);
                Animator.SetBool(MotionSystemConfig.PARAM_LEDGE_ATTACH, false);
            }
        }

        // hang

        private bool CanClimbUp()
        {
            // Starts from the character position, removes the hang offset in world space and
            // raises it 1 unit. A 0.35-radius sphere is then cast 0.5 units forward; any hit on
            // the collision mask blocks climbing.
            var topPosition = MotionSystem.CharacterControllerTransform.position
                              - MotionSystem.CharacterControllerTransform.TransformDirection(MotionSystemConfig.HANG_POSITION_OFFSET)
                              + new Vector3(0f, 1f, 0f);

            RaycastHit hitInfo;
            return !Physics.SphereCast(topPosition, 0.35f, MotionSystem.CharacterControllerTransform.forward, out hitInfo, 0.5f, m_CollisionLayerMask);
        }

        private void TryAttachHang(IHangable hangable)
        {
            if (!m_BecameGroundedAfterHang)
            {
                return;
            }
            float closestFraction;
            // Angle is always checked, but height only when airborne, so ground attaches always
            // get height category 0.
            if (!ValidateHang(hangable,
                              MotionSystem.CharacterControllerTransform.position,
                              MotionSystem.CharacterController.height,
                              MotionSystem.CharacterControllerTransform.forward,
                              out m_HeightCategory,
                              out m_AngleCategory,
                              out closestFraction,
                              true,
                              !MotionSystem.IsGrounded))
            {
                
                return;
            }

            switch (hangable.HangType)
            {
                case HangableBehaviour.EHangType.HangWithWall:
                case HangableBehaviour.EHangType.HangWithoutWall:
                    AttachHang(hangable, closestFraction);
                    break;
                case HangableBehaviour.EHangType.ClimbLedgeLow:
                case HangableBehaviour.EHangType.ClimbLedgeHigh:
                    HopLedge(hangable, closestFraction);
                    break;
                default:
                    // Any other hang type is rejected with an exception rather than ignored.
                    throw new System.ArgumentOutOfRangeException("hangable");
            }

            HangType = hangable.HangType;
            m_AttachActivateTime = Time.fixedTime;

            // The hangable is stored here for ground attaches and ledges; air attaches have
            // already stored it in AttachHang.
            SetHangParams(hangable, closestFraction);
        }

        private void AttachHang(IHangable hangable, float hangFraction)
        {
            if (MotionSystem.IsGrounded)
            {
                Animator.SetBool(MotionSystemConfig.PARAM_HANG_ATTACH, true);
                m_IsMountingFromAir = false;
            }
            else
            {
                Animator.SetBool(MotionSystemConfig.PARAM_HANG_ATTACH_AIR, true);
                Animator.SetInteger(MotionSystemConfig.PARAM_HANG_MOUNT_TYPE, m_HeightCategory);

                m_IsMountingFromAir            = true;
                // Must be set before the target position and rotation below, because those helpers
                // read m_CurrentHangable.
                m_CurrentHangable              = hangable;
                m_FromMatchTargetPosition      = MotionSystem.CharacterControllerTransform.position;
                m_FromMatchTargetRotation      = MotionSystem.CharacterControllerTransform.rotation;
                m_ToMatchTargetPosition        = GetHangPositionForFraction(hangFraction,
                                                                            m_HeightCategory == 2
                                                                                ? MotionSystemConfig.HANG_POSITION_OFFSET_FORCE_CLIMB
                                                                                : MotionSystemConfig.HANG_POSITION_OFFSET);
                m_ToMatchTargetRotation        = GetHangRotationForFraction(hangFraction);
                m_CurrentMatchTargetProgress   = 0f;
                m_IsMatchTargeting             = true;
                m_HangAttachAirTime            = m_HeightCategory == 2 ? 0.1f : 0.2f;
            }
        }

        private void HopLedge(IHangable hangable, float hangFraction)
        {
            Animator.SetBool(MotionSystemConfig.PARAM_LEDGE_ATTACH, true);

            switch (hangable.HangType)
            {
                case HangableBehaviour.EHangType.ClimbLedgeLow:
                    Animator.SetInteger(MotionSystemConfig.PARAM_LEDGE_TYPE, 0);
                    break;
                case HangableBehaviour.EHangType.ClimbLedgeHigh:
                    Animator.SetInteger(MotionSystemConfig.PARAM_LEDGE_TYPE, 1);
                    break;
                default:
                    throw new System.ArgumentOutOfRangeException("hangable");
            }
        }

        private void SetHangParams(IHangable hangable, float hangFraction)
        {
            m_CurrentHangable = hangable;

            // Tells the animator whether a wall sits behind the hang: 1 for HangWithWall, 0 for
            // every other type.
            Animator.SetFloat(MotionSystemConfig.PARAM_HANG_HAS_WALL, (hangable.HangType == HangableBehaviour.EHangType.HangWithWall) ? 1 : 0);
            Animator.SetInteger(MotionSystemConfig.PARAM_JUMP_HIT_HEIGHT, m_HeightCategory);
            Animator.SetInteger(MotionSystemConfig.PARAM_JUMP_HIT_ANGLE, m_AngleCategory);

            // determine forward match angle
            Vector3 wallForward = hangable.GetHangForward(hangFraction);
            var wallAngle = GeoMath.SignedVectorAngle(wallForward, MotionSystem.CharacterControllerTransform.forward, Vector3.up);

            // Maps the signed angle from -25..25 degrees onto -1..1, clamped. Example: 12.5
            // degrees gives (0.75 - 0.5) * 2 = 0.5, and 40 degrees gives 1.
            Animator.SetFloat(MotionSystemConfig.PARAM_HANG_ANGLE, ((Mathf.InverseLerp(-25f, 25f, wallAngle)) - 0.5f) * 2.0f);
        }

        public override bool ModifyIsGrounded(bool grounded)
        {
            // The incoming value is ignored. The character counts as grounded only in ledge or
            // climb-up states, so plain hanging reads as not grounded.
            return IsInLedgeState || IsInClimbUpState;
        }

        private Vector3 GetHangPositionForFraction(float fraction, Vector3 hangOffset)
        {
            // The offset is in the hangable's frame: x along its right vector, y along world up, z
            // along its hang forward at that fraction.
            return m_CurrentHangable.GetHangPosition(fraction) +
                   (hangOffset.x * m_CurrentHangable.GetRight(fraction)) +
                   (hangOffset.y * Vector3.up) +
                   (hangOffset.z * m_CurrentHangable.GetHangForward(fraction));
        }

        private Quaternion GetHangRotationForFraction(float fraction)
        {
            return Quaternion.LookRotation(m_CurrentHangable.GetHangForward(fraction), Vector3.up);
        }

        // ledge

        private Vector3 GetLedgePositionForFraction(float fraction)
        {
            return m_CurrentHangable.GetHangPosition(fraction) +
                   (MotionSystemConfig.LEDGE_POSITION_OFFSET.x * m_CurrentHangable.GetRight(fraction)) +
                   (MotionSystemConfig.LEDGE_POSITION_OFFSET.y * Vector3.up) +
                   (MotionSystemConfig.LEDGE_POSITION_OFFSET.z * m_CurrentHangable.GetHangForward(fraction));
        }

        private Quaternion GetLedgeRotationForFraction(float fraction)
        {
            return Quaternion.LookRotation(m_CurrentHangable.GetHangForward(fraction), Vector3.up);
        }

        private void OnAttachStateEntered()
        {
            if (!m_IsMountingFromAir)
            {
                // Matching starts at the later of the animator's "MatchTarget_Start" value and the
                // current normalized time, so a state entered late does not match from a point
                // already passed.
                Animator.MatchTarget(GetHangPositionForFraction(HangFraction, MotionSystemConfig.HANG_POSITION_OFFSET),
                                     GetHangRotationForFraction(HangFraction),
                                     AvatarTarget.Root,
                                     new MatchTargetWeightMask(Vector3.one, 1.0f),
                                     Mathf.Max(Animator.GetFloat("MatchTarget_Start"), CurrentStateInfo.normalizedTime),
                                     Animator.GetFloat("MatchTarget_End"));
            }
        }

        private void OnLedgeStateEntered()
        {
            Animator.MatchTarget(GetLedgePositionForFraction(HangFraction),
                                 GetLedgeRotationForFraction(HangFraction),
                                 AvatarTarget.Root,
                                 new MatchTargetWeightMask(Vector3.one, 1.0f),
                                 Mathf.Max(Animator.GetFloat("MatchTarget_Start"), CurrentStateInfo.normalizedTime),
                                 Animator.GetFloat("MatchTarget_End"));
        }

        /// <summary>
        /// Shared check that needs no instance. On failure both categories are -1 and false is
        /// returned, though hangFraction is still filled. A skipped check yields category 0.
        /// </summary>
        public static bool ValidateHang(
            IHangable hangable,
            Vector3 charPos,
            float charHeight,
            Vector3 forward,
            out int heightCategory,
            out int angleCategory,
            out float hangFraction,
            bool validateAngle = true,
            bool validateHeight = true)
        {
            if (hangable == null)
            {
                throw new System.ArgumentNullException("hangable");
            }

            // get hang forward
            hangFraction = hangable.GetHangFraction(charPos);
            Vector3 hangFwd = hangable.GetHangForward(hangFraction);

            // validated forward angles match
            forward.y = 0;
            if (validateAngle)
            {
                // Adding 90 shifts the signed angle before the config range lookup, which returns
                // the angle category.
                var forwardAngle = GeoMath.SignedVectorAngle(hangFwd, forward, Vector3.up) + 90;

                if (!MotionSystemConfig.HANG_ATTACH_ANGLE_RANGES.GetResult(forwardAngle, out angleCategory))
                {
                    heightCategory = -1;
                    angleCategory = -1;
                    return false;
                }
            }
            else
            {
                angleCategory = 0;
            }

            // validate height
            if (validateHeight)
            {
                var hangY = hangable.GetHangPosition(hangFraction).y;

                var height = hangY - charPos.y;

                charHeight += 0.5f;

                // The character height is padded by 0.5 before dividing. Example: controller
                // height 1.5 and a hang point 1.6 above charPos give 1.6 / 2.0 = 0.8, which is
                // looked up in the height ranges.
                var heightFraction = height / charHeight;

                if (!MotionSystemConfig.HANG_ATTACH_HEIGHT_RANGES.GetResult(heightFraction, out heightCategory))
                {
                    heightCategory = -1;
                    angleCategory = -1;
                    return false;
                }
            }
            else
            {
                heightCategory = 0;
            }

            return true;
        }

        public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
        {
            // Non-root velocity is dropped while this state is active; root motion passes through
            // the base handling unchanged.
            var newVelocity = Vector3.zero;

            return newVelocity;
        }

        public override Quaternion ModifyRootMotionRotation(Quaternion rotation)
        {
            return base.ModifyRootMotionRotation(rotation);
        }

        public override Vector3 ModifyRootMotionVelocity(Vector3 velocity)
        {
            return base.ModifyRootMotionVelocity(velocity);
        }

        // event handlers

        private void HandleTriggerEvent(object sender, ColliderEventArgs e)
        {
            // Ignores triggers while already hanging, when no state is active, or when the active
            // state's Priority exceeds 20.
            if (IsActive)
            {
                return;
            }

            if (MotionSystem.ActiveState == null)
            {
                return;
            }

            if (MotionSystem.ActiveState.Priority > 20)
            {
                return;
            }

            // Only colliders whose object carries an IHangable component can start a hang.
            var hangable = e.Collider.GetComponent<IHangable>();
            if (hangable != null)
            {
                TryAttachHang(hangable);
            }
        }

        private void HandleAnimatorStateChangedEvent(object sender, AnimatorStateChangedEventArgs data)
        {
            // Checked in this order, so entering an attach or ledge state takes precedence over
            // having just left a detach state.
            if (data.CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_HANG_ATTACH))
            {
                OnAttachStateEntered();
            }
            else if (data.CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_LEDGES))
            {
                OnLedgeStateEntered();
            }
            else if (data.PreviousStateInfo.IsState(MotionSystemConfig.STATE_IDS_HANG_DETACH))
            {
                m_ShouldDetachHang = true;
            }
        }
    }
}
