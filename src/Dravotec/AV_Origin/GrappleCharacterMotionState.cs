/*
 * Drives the grapple throw by passing control between the whip and the animator. A throw request
 * from the whip controller caches the target and sets the minecart, grounded or air throw bool. An
 * animation event then calls the whip model's Throw with that cached target. The model's
 * begin-throw and begin-return events move the flags from "started" to "throwing" to done. The
 * state stays active while throwing or while base layer 0 is in or blending into the throw-start
 * state. During that time it zeroes root motion and turns the character toward the target.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class GrappleCharacterMotionState
        : BaseCharacterMotionState
    {
        private readonly WhipBehaviour m_WhipBehaviour;

        /// <summary>
        /// Read only to tell whether the throw request came while riding a minecart.
        /// </summary>
        private readonly MountedCharacterMotionState m_MountedState;

        /// <summary>
        /// Wrapper for animator layer 3, fetched in Initialize; the air-throw checks read it, so
        /// they depend on Initialize having run.
        /// </summary>
        private AnimatorLayerWrapper m_GrappleAirLayerWrapper;

        /// <summary>
        /// True from the throw request until the whip model begins the throw.
        /// </summary>
        private bool m_StartedThrow;

        /// <summary>
        /// True from the model's begin-throw event until its begin-return event; together with
        /// m_StartedThrow it spans the whole throw for IsThrowing.
        /// </summary>
        private bool m_IsThrowing;

        /// <summary>
        /// Target from the latest throw request. It is not cleared when the throw ends, so OnUpdate
        /// keeps using it on later passes through the throw-start state.
        /// </summary>
        private IWhipTarget m_CachedTarget;

        /// <summary>
        /// Grounded state sampled at request time; it picks the grounded or air throw bool even if
        /// the character lands or leaves the ground afterwards.
        /// </summary>
        private bool m_GroundedThrow;

        public GrappleCharacterMotionState(WhipBehaviour whipBehaviour, MountedCharacterMotionState mountedState)
            : base(39)
        {
            if (whipBehaviour == null)
            {
                throw new System.ArgumentNullException("whipBehaviour");
            }

            if (mountedState == null)
            {
                throw new System.ArgumentNullException("mountedState");
            }

            m_WhipBehaviour = whipBehaviour;
            m_MountedState  = mountedState;

            // Subscribed in the constructor because these events come from the whip, which is
            // already known here. Animator-side events wait for Initialize, when MotionSystem is
            // available.
            m_WhipBehaviour.WhipController.OnTryThrowEvent += HandleTryThrowEvent;
            m_WhipBehaviour.WhipModel.OnBeginThrowEvent    += HandleBeginThrowEvent;
            m_WhipBehaviour.WhipModel.OnBeginReturnEvent   += HandleBeginReturnEvent;
        }

        // Events

        public event System.EventHandler<System.EventArgs> OnThrowAnimStartedEvent;

        public event System.EventHandler<System.EventArgs> OnAirThrowAnimStartedEvent;

        public bool IsInThrowingAnim
        {
            get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_GRAPPLE_THROW_START); }
        }

        public bool IsInAirThrowingAnim
        {
            get { return m_GrappleAirLayerWrapper.CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_GRAPPLE_THROW_AIR); }
        }

        public bool IsThrowing
        {
            get { return m_IsThrowing || m_StartedThrow; }
        }

        public override void Initialize(ICharacterMotionSystem motionSystem)
        {
            base.Initialize(motionSystem);

            motionSystem.AnimatorWrapper.OnThrowEvent += HandleThrowEvent;

            m_GrappleAirLayerWrapper = MotionSystem.AnimatorWrapper.GetLayerWrapper(3);
            m_GrappleAirLayerWrapper.OnAnimatorStateChangedEvent += HandleAirLayerStateChangedEvent;

            // Base-layer state changes are always watched, not just while active, so the
            // throw-start notification can fire before activation.
            AnimatorLayerWrapper.OnAnimatorStateChangedEvent += HandleLayerStateChangedEvent;
        }

        public override bool TestActivate()
        {
            // The transition check covers frames where layer 0 is blending into throw-start but
            // its current state has not yet switched. m_StartedThrow is not part of this test, so
            // a pending request alone does not activate the state.
            return m_IsThrowing ||
                   IsInThrowingAnim ||
                   (Animator.IsInTransition(0) &&
                   AnimatorLayerWrapper.NextStateInfo.IsState(MotionSystemConfig.STATE_IDS_GRAPPLE_THROW_START));
        }

        public override bool TestDeactivate()
        {
            return !TestActivate();
        }

        public override void Activate()
        {
            base.Activate();
        }

        public override void Deactivate()
        {
            base.Deactivate();
        }

        public override void OnUpdate()
        {
            // Misses of the directional kind have no point to face, so no turning is done for
            // them.
            if (m_CachedTarget != null &&
                !(m_CachedTarget is DirectionalMissWhipTarget))
            {
                var isInTransition = AnimatorLayerWrapper.IsInTransition;

                // Turns only while settled in the throw-start state, or while the transition under
                // way leads into it.
                if ((IsInThrowingAnim && !isInTransition) ||
                   (isInTransition && AnimatorLayerWrapper.NextStateInfo.IsState(MotionSystemConfig.STATE_IDS_GRAPPLE_THROW_START)))
                {
                    Vector3 normalizedDirection = (m_CachedTarget.Position - MotionSystem.CharacterControllerTransform.position);
                    // Flattening to the horizontal plane keeps the turn to yaw only.
                    normalizedDirection.y = 0;
                    var rotDelta = MotionSystem.CharacterControllerTransform.rotation;
                    // Rotates at most 360 degrees per second; at deltaTime 0.02 that is 7.2
                    // degrees per frame. The delta is then formed and reapplied, so the final
                    // rotation equals the RotateTowards result.
                    rotDelta =  Quaternion.RotateTowards(MotionSystem.CharacterControllerTransform.rotation, 
                        Quaternion.LookRotation(normalizedDirection),
                        Time.deltaTime * 360f);
                    rotDelta *= Quaternion.Inverse(MotionSystem.CharacterControllerTransform.rotation);
                    MotionSystem.CharacterControllerTransform.rotation = rotDelta * MotionSystem.CharacterControllerTransform.rotation;
                }
           
            }
        }

        public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
        {
            return velocity;
        }

        public override Vector3 ModifyRootMotionVelocity(Vector3 velocity)
        {
            // Root motion is discarded so the throw animation neither moves nor turns the
            // character; OnUpdate does the facing instead.
            return Vector3.zero;
        }

        public override Quaternion ModifyRootMotionRotation(Quaternion rotation)
        {
            return Quaternion.identity;
        }

        private void HandleTryThrowEvent(IWhipTarget target)
        {
            m_StartedThrow = true;
            m_CachedTarget = target;

            m_GroundedThrow = MotionSystem.IsGrounded;

            if (m_MountedState.MountState == MountedCharacterMotionState.EMountState.Mounted)
            {
                Animator.SetBool(MotionSystemConfig.PARAM_THROW_GRAPPLE_MINECART, true);
            }
            else
            {
                Animator.SetBool(m_GroundedThrow ? MotionSystemConfig.PARAM_THROW_GRAPPLE : MotionSystemConfig.PARAM_THROW_GRAPPLE_AIR, true);
            }

            // Throw type -1 marks a fresh throw; HandleBeginReturnEvent later sets 2 for the
            // return.
            Animator.SetInteger(MotionSystemConfig.PARAM_THROW_TYPE, -1);
        }

        private void HandleBeginThrowEvent(object sender, System.EventArgs e)
        {
            m_StartedThrow = false;
            m_IsThrowing = true;

            // All three request bools are cleared, whichever one was set, so none is left latched.
            Animator.SetBool(MotionSystemConfig.PARAM_THROW_GRAPPLE, false);
            Animator.SetBool(MotionSystemConfig.PARAM_THROW_GRAPPLE_AIR, false);
            Animator.SetBool(MotionSystemConfig.PARAM_THROW_GRAPPLE_MINECART, false);
        }

        private void HandleBeginReturnEvent(object sender, System.EventArgs e)
        {
            Animator.SetInteger(MotionSystemConfig.PARAM_THROW_TYPE, 2);

            m_IsThrowing = false;
        }

        private void HandleThrowEvent(object sender, System.EventArgs e)
        {
            // The animator's throw event is where the whip actually leaves, timed to the animation
            // and aimed at the target cached at request time.
            m_WhipBehaviour.WhipModel.Throw(m_CachedTarget);
        }

        private void HandleAirLayerStateChangedEvent(object sender, AnimatorStateChangedEventArgs e)
        {
            // Fires on any state change on layer 3 after which that layer is in an air-throw
            // state.
            if (IsInAirThrowingAnim)
            {
                EventHelper.RaiseEvent(this, OnAirThrowAnimStartedEvent);
            }
        }

        private void HandleLayerStateChangedEvent(object sender, AnimatorStateChangedEventArgs e)
        {
            // Fires on any state change on the base layer after which it is in the throw-start
            // state, whether or not this state is active yet.
            if (IsInThrowingAnim)
            {
                EventHelper.RaiseEvent(this, OnThrowAnimStartedEvent);
            }
        }
    }
}
