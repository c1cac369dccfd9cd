/*
 * Runs a forward walk/run locomotion motion for a grounded avatar. The motion starts and keeps
 * running based on ground contact, stance and input magnitude, and reads the animator's current
 * state and transition names to decide how the avatar moves and turns. The controller calls
 * TestActivate to start it, and Activate sets the start phase and the camera mode. After that,
 * UpdateMotion re-checks TestUpdate every cycle, scales the input down when the path ahead is
 * blocked and, once the animator is inside the AdventureForward-SM sub-state machine, computes
 * angular and linear velocity. IsInPivotState decides whether turning comes from code
 * (DetermineAngularVelocity) or from the animation's own root rotation (CleanRootMotion).
 */
using UnityEngine;
using com.ootii.Helpers;

namespace com.ootii.AI.Controllers
{
    /// <summary>
    /// Provides a locomotion controller to use when moving in a forward direction. This
    /// motion works well with the Adventure Camera to provide smooth rotations of the avatar.
    /// </summary>
    [MotionTooltip("A forward walk/run blend that allows the avatar to rotate towards the camera. Best when used with the Adventure Camera.")]
    public class AdventureForward : MotionControllerMotion
    {
        /// <summary>
        /// Default ID used when there is no movement
        /// </summary>
        public const int PHASE_UNKNOWN = 0;

        /// <summary>
        /// Initial start to the motion where the pivot or transition plays but there is no controls
        /// </summary>
        public const int PHASE_START = 400;

        /// <summary>
        /// Name of the default state
        /// </summary>
        private const string BASE_LAYER_NAME = "Base Layer.";

        // Animation States
        private const string ANIM_NAME_ENTRY_FORWARD = "Entry -> Base Layer.AdventureForward-SM.Forward";
        /// <summary>
        /// A name written as "Source -&gt; Destination" is a transition name; the others are full
        /// state paths. IsInPivotState and UpdateMotion compare against these with exact string
        /// equality, so renaming a state or layer in the animator means editing the matching
        /// strings here.
        /// </summary>
        private const string ANIM_NAME_ENTRY_IDLELEFT90 = "Entry -> Base Layer.AdventureForward-SM.IdleToLeft90";
        private const string ANIM_NAME_ENTRY_IDLELEFT135 = "Entry -> Base Layer.AdventureForward-SM.IdleToLeft135";
        private const string ANIM_NAME_ENTRY_IDLELEFT180 = "Entry -> Base Layer.AdventureForward-SM.IdleToLeft180";
        private const string ANIM_NAME_ENTRY_IDLERIGHT90 = "Entry -> Base Layer.AdventureForward-SM.IdleToRight90";
        private const string ANIM_NAME_ENTRY_IDLERIGHT135 = "Entry -> Base Layer.AdventureForward-SM.IdleToRight135";
        private const string ANIM_NAME_ENTRY_IDLERIGHT180 = "Entry -> Base Layer.AdventureForward-SM.IdleToRight180";

        /// <summary>
        /// Rotate-in-place entries have no separate left and right 180 variants; one IdleRotate180
        /// state covers both directions.
        /// </summary>
        private const string ANIM_NAME_ENTRY_ROTATELEFT90 = "Entry -> Base Layer.AdventureForward-SM.IdleRotateLeft90";
        private const string ANIM_NAME_ENTRY_ROTATELEFT135 = "Entry -> Base Layer.AdventureForward-SM.IdleRotateLeft135";
        private const string ANIM_NAME_ENTRY_ROTATERIGHT90 = "Entry -> Base Layer.AdventureForward-SM.IdleRotateRight90";
        private const string ANIM_NAME_ENTRY_ROTATERIGHT135 = "Entry -> Base Layer.AdventureForward-SM.IdleRotateRight135";
        private const string ANIM_NAME_ENTRY_ROTATE180 = "Entry -> Base Layer.AdventureForward-SM.IdleRotate180";

        /// <summary>
        /// The same pivot and forward targets as the Entry group, reached through AnyState
        /// transitions instead.
        /// </summary>
        private const string ANIM_NAME_ANY_FORWARD = "AnyState -> Base Layer.AdventureForward-SM.Forward";
        private const string ANIM_NAME_ANY_IDLELEFT90 = "AnyState -> Base Layer.AdventureForward-SM.IdleToLeft90";
        private const string ANIM_NAME_ANY_IDLELEFT135 = "AnyState -> Base Layer.AdventureForward-SM.IdleToLeft135";
        private const string ANIM_NAME_ANY_IDLELEFT180 = "AnyState -> Base Layer.AdventureForward-SM.IdleToLeft180";
        private const string ANIM_NAME_ANY_IDLERIGHT90 = "AnyState -> Base Layer.AdventureForward-SM.IdleToRight90";
        private const string ANIM_NAME_ANY_IDLERIGHT135 = "AnyState -> Base Layer.AdventureForward-SM.IdleToRight135";
        private const string ANIM_NAME_ANY_IDLERIGHT180 = "AnyState -> Base Layer.AdventureForward-SM.IdleToRight180";

        private const string ANIM_NAME_ANY_ROTATELEFT90 = "AnyState -> Base Layer.AdventureForward-SM.IdleRotateLeft90";
        private const string ANIM_NAME_ANY_ROTATELEFT135 = "AnyState -> Base Layer.AdventureForward-SM.IdleRotateLeft135";
        private const string ANIM_NAME_ANY_ROTATERIGHT90 = "AnyState -> Base Layer.AdventureForward-SM.IdleRotateRight90";
        private const string ANIM_NAME_ANY_ROTATERIGHT135 = "AnyState -> Base Layer.AdventureForward-SM.IdleRotateRight135";
        private const string ANIM_NAME_ANY_ROTATE180 = "AnyState -> Base Layer.AdventureForward-SM.IdleRotate180";

        /// <summary>
        /// The first name is the transition from the casual idle into Forward; the rest are the
        /// idle pivot states themselves.
        /// </summary>
        private const string ANIM_NAME_IDLE_FORWARD = "Base Layer.Idle-SM.Idle_Casual -> Base Layer.AdventureForward-SM.Forward";
        private const string ANIM_NAME_IDLELEFT90 = "Base Layer.AdventureForward-SM.IdleToLeft90";
        private const string ANIM_NAME_IDLELEFT135 = "Base Layer.AdventureForward-SM.IdleToLeft135";
        private const string ANIM_NAME_IDLELEFT180 = "Base Layer.AdventureForward-SM.IdleToLeft180";
        private const string ANIM_NAME_IDLERIGHT90 = "Base Layer.AdventureForward-SM.IdleToRight90";
        private const string ANIM_NAME_IDLERIGHT135 = "Base Layer.AdventureForward-SM.IdleToRight135";
        private const string ANIM_NAME_IDLERIGHT180 = "Base Layer.AdventureForward-SM.IdleToRight180";

        /// <summary>
        /// Rotate-in-place states; IsInPivotState matches these by state name.
        /// </summary>
        private const string ANIM_NAME_ROTATELEFT90 = "Base Layer.AdventureForward-SM.IdleRotateLeft90";
        private const string ANIM_NAME_ROTATELEFT135 = "Base Layer.AdventureForward-SM.IdleRotateLeft135";
        private const string ANIM_NAME_ROTATERIGHT90 = "Base Layer.AdventureForward-SM.IdleRotateRight90";
        private const string ANIM_NAME_ROTATERIGHT135 = "Base Layer.AdventureForward-SM.IdleRotateRight135";
        private const string ANIM_NAME_ROTATE180 = "Base Layer.AdventureForward-SM.IdleRotate180";

        /// <summary>
        /// Forward is not in IsInPivotState's list and not in UpdateMotion's trend-data list, so it
        /// gets code-driven rotation and instantaneous input.
        /// </summary>
        private const string ANIM_NAME_FORWARD = "Base Layer.AdventureForward-SM.Forward";

        /// <summary>
        /// Run is the state UpdateMotion keys trended input on; the two transitions below lead back
        /// out to the casual idle.
        /// </summary>
        private const string ANIM_NAME_RUN = "Base Layer.AdventureForward-SM.Run";
        private const string ANIM_NAME_RUN_IDLE = "Base Layer.AdventureForward-SM.Run -> Base Layer.Idle-SM.Idle_Casual";
        private const string ANIM_NAME_FORWARD_IDLE = "Base Layer.AdventureForward-SM.Forward -> Base Layer.Idle-SM.Idle_Casual";

        // 135 transitions
        private const string ANIM_NAME_RUN_RUNLEFT135 = "Base Layer.AdventureForward-SM.Run -> Base Layer.AdventureForward-SM.RunLeft135";
        /// <summary>
        /// Left 135 run pivot as a state, followed by its transition back into Run; IsInPivotState
        /// treats the whole round trip as pivoting.
        /// </summary>
        private const string ANIM_NAME_RUNLEFT135 = "Base Layer.AdventureForward-SM.RunLeft135";
        private const string ANIM_NAME_RUNLEFT135_RUN = "Base Layer.AdventureForward-SM.RunLeft135 -> Base Layer.AdventureForward-SM.Run";
        
        // 180 transitions
        private const string ANIM_NAME_RUN_RUNLEFT180 = "Base Layer.AdventureForward-SM.Run -> Base Layer.AdventureForward-SM.RunLeft180";
        /// <summary>
        /// Left 180 run pivot state and its return transition, used the same way as the 135 set.
        /// </summary>
        private const string ANIM_NAME_RUNLEFT180 = "Base Layer.AdventureForward-SM.RunLeft180";
        private const string ANIM_NAME_RUNLEFT180_RUN = "Base Layer.AdventureForward-SM.RunLeft180 -> Base Layer.AdventureForward-SM.Run";

        // 135 transitions
        private const string ANIM_NAME_RUN_RUNRIGHT135 = "Base Layer.AdventureForward-SM.Run -> Base Layer.AdventureForward-SM.RunRight135";
        /// <summary>
        /// Right 135 run pivot state and its return transition.
        /// </summary>
        private const string ANIM_NAME_RUNRIGHT135 = "Base Layer.AdventureForward-SM.RunRight135";
        private const string ANIM_NAME_RUNRIGHT135_RUN = "Base Layer.AdventureForward-SM.RunRight135 -> Base Layer.AdventureForward-SM.Run";

        // 180 transitions
        private const string ANIM_NAME_RUN_RUNRIGHT180 = "Base Layer.AdventureForward-SM.Run -> Base Layer.AdventureForward-SM.RunRight180";
        /// <summary>
        /// Right 180 run pivot state and its return transition.
        /// </summary>
        private const string ANIM_NAME_RUNRIGHT180 = "Base Layer.AdventureForward-SM.RunRight180";
        private const string ANIM_NAME_RUNRIGHT180_RUN = "Base Layer.AdventureForward-SM.RunRight180 -> Base Layer.AdventureForward-SM.Run";

        /// <summary>
        /// Default constructor
        /// </summary>
        public AdventureForward() { _Priority = 1f; mIsStartable = true; mIsGroundedExpected = true; }

        /// <summary>
        /// Constructor that takes all the parameters for the motion
        /// </summary>
        /// <param name="rController"></param>
        public AdventureForward(MotionController rController) : base(rController) { _Priority = 1f; mIsStartable = true; mIsGroundedExpected = true; }

        /// <summary>
        /// Called to load the animation names that this motion is dependent on.
        /// </summary>
        public override void LoadAnimatorData()
        {
            // Registers the state and transition name constants, except BASE_LAYER_NAME, with the
            // controller, in the same groups as the declarations above.
            mController.AddAnimatorName(ANIM_NAME_ENTRY_FORWARD);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_IDLELEFT90);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_IDLELEFT135);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_IDLELEFT180);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_IDLERIGHT90);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_IDLERIGHT135);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_IDLERIGHT180);

            mController.AddAnimatorName(ANIM_NAME_ENTRY_ROTATELEFT90);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_ROTATELEFT135);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_ROTATERIGHT90);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_ROTATERIGHT135);
            mController.AddAnimatorName(ANIM_NAME_ENTRY_ROTATE180);

            mController.AddAnimatorName(ANIM_NAME_ANY_FORWARD);
            mController.AddAnimatorName(ANIM_NAME_ANY_IDLELEFT90);
            mController.AddAnimatorName(ANIM_NAME_ANY_IDLELEFT135);
            mController.AddAnimatorName(ANIM_NAME_ANY_IDLELEFT180);
            mController.AddAnimatorName(ANIM_NAME_ANY_IDLERIGHT90);
            mController.AddAnimatorName(ANIM_NAME_ANY_IDLERIGHT135);
            mController.AddAnimatorName(ANIM_NAME_ANY_IDLERIGHT180);

            mController.AddAnimatorName(ANIM_NAME_ANY_ROTATELEFT90);
            mController.AddAnimatorName(ANIM_NAME_ANY_ROTATELEFT135);
            mController.AddAnimatorName(ANIM_NAME_ANY_ROTATERIGHT90);
            mController.AddAnimatorName(ANIM_NAME_ANY_ROTATERIGHT135);
            mController.AddAnimatorName(ANIM_NAME_ANY_ROTATE180);

            // Idle-to-forward transition plus the idle pivot states.
            mController.AddAnimatorName(ANIM_NAME_IDLE_FORWARD);
            mController.AddAnimatorName(ANIM_NAME_IDLELEFT90);
            mController.AddAnimatorName(ANIM_NAME_IDLELEFT135);
            mController.AddAnimatorName(ANIM_NAME_IDLELEFT180);
            mController.AddAnimatorName(ANIM_NAME_IDLERIGHT90);
            mController.AddAnimatorName(ANIM_NAME_IDLERIGHT135);
            mController.AddAnimatorName(ANIM_NAME_IDLERIGHT180);

            mController.AddAnimatorName(ANIM_NAME_ROTATELEFT90);
            mController.AddAnimatorName(ANIM_NAME_ROTATELEFT135);
            mController.AddAnimatorName(ANIM_NAME_ROTATERIGHT90);
            mController.AddAnimatorName(ANIM_NAME_ROTATERIGHT135);
            mController.AddAnimatorName(ANIM_NAME_ROTATE180);

            // Plain forward and run states, then the transitions from them back to idle.
            mController.AddAnimatorName(ANIM_NAME_FORWARD);
            mController.AddAnimatorName(ANIM_NAME_RUN);

            mController.AddAnimatorName(ANIM_NAME_RUN_IDLE);
            mController.AddAnimatorName(ANIM_NAME_FORWARD_IDLE);

            // Run pivot names: into the pivot, the pivot state, and back to Run, repeated for each
            // of the four directions.
            mController.AddAnimatorName(ANIM_NAME_RUN_RUNLEFT135);
            mController.AddAnimatorName(ANIM_NAME_RUNLEFT135);
            mController.AddAnimatorName(ANIM_NAME_RUNLEFT135_RUN);

            mController.AddAnimatorName(ANIM_NAME_RUN_RUNLEFT180);
            mController.AddAnimatorName(ANIM_NAME_RUNLEFT180);
            mController.AddAnimatorName(ANIM_NAME_RUNLEFT180_RUN);

            mController.AddAnimatorName(ANIM_NAME_RUN_RUNRIGHT135);
            mController.AddAnimatorName(ANIM_NAME_RUNRIGHT135);
            mController.AddAnimatorName(ANIM_NAME_RUNRIGHT135_RUN);

            mController.AddAnimatorName(ANIM_NAME_RUN_RUNRIGHT180);
            mController.AddAnimatorName(ANIM_NAME_RUNRIGHT180);
            mController.AddAnimatorName(ANIM_NAME_RUNRIGHT180_RUN);
        }

        /// <summary>
        /// Tests if this motion should be started.
        /// </summary>
        /// <returns>True if the motion should be started, false if not.</returns>
        public override bool TestActivate()
        {
            // Startable and grounded are both required; the constructors set mIsStartable and
            // mIsGroundedExpected to true.
            if (!mIsStartable) { return false; }
            if (!mController.IsGrounded) { return false; }

            // Use the controller to make sure the right input is occurring
            ControllerState lState = mController.State;

            // Activation needs the current trended input to reach 0.1, so a small stick drift does
            // not start walking.
            if (lState.InputMagnitudeTrend.Value < 0.1f) { return false; }
            // Only stance 0 is accepted; any other stance leaves the motion for other motions to
            // handle.
            if (lState.Stance != 0) { return false; }

            return true;
        }

        /// <summary>
        /// Tests if the motion should continue.
        /// </summary>
        /// <returns>True if the motion should continue or false if it should end.</returns>
        public override bool TestUpdate()
        {
            // On the frame of activation the animator has not yet entered the sub-state machine,
            // so the other checks would fail and end the motion at once.
            if (mIsActivatedFrame) { return true; }

            // Until the animator reaches an AdventureForward-SM state or transition, the motion
            // survives only while the phase Activate set is still PHASE_START. If something else
            // changes the phase before the animator arrives, the motion ends.
            if (!IsInRunState && mController.GetAnimatorMotionPhase(mMotionLayer.AnimatorLayerIndex) != PHASE_START) { return false; }
            // Leaving the ground ends the motion, mirroring the grounded requirement in
            // TestActivate.
            if (!mController.IsGrounded) { return false; }

            ControllerState lState = mController.State;
            // The continue test is looser than the start test: it ends only when the trend's
            // average is exactly zero, not when the value drops below 0.1. Brief dips in input
            // therefore do not stop the run.
            if (lState.InputMagnitudeTrend.Average == 0f) { return false; }
            // Changing stance away from 0 ends the motion.
            if (lState.Stance != 0) { return false; }

            return true;
        }

        /// <summary>
        /// Called to start the specific motion. This happens when the motion is
        /// first activated and should only be called by 'Activate()'
        /// </summary>
        /// <param name="rPrevMotion">Motion being deactivated as this one activates.</param>
        /// <returns></returns>
        public override bool Activate(MotionControllerMotion rPrevMotion)
        {
            // Camera rig mode 0 is requested only when the controller is driven by input and a rig
            // is assigned.
            if (mController.UseInput && mController.CameraRig != null) { mController.CameraRig.TransitionToMode(0); }

            // When the animator is already in the sub-state machine, the phase is left alone so
            // the current run or pivot is not restarted.
            if (!IsInRunState)
            {
                // PHASE_START is what TestUpdate checks while the animator is still on its way
                // into the sub-state machine.
                mController.SetAnimatorMotionPhase(mMotionLayer.AnimatorLayerIndex, PHASE_START, true);
            }

            // The base class finishes activation and supplies the return value.
            return base.Activate(rPrevMotion);
        }

        /// <summary>
        /// If the motion is active, we need deactivate it. This will stop
        /// the motion from being used and will clean up and lingering states
        /// </summary>
        public override void Deactivate()
        {
            // Adds no cleanup of its own; the motion phase and mUseTrendData are left as they
            // were.
            base.Deactivate();
        }

        /// <summary>
        /// Updates the motion over time. This is called by the controller
        /// every update cycle so try and avoid anything too expensive
        /// to calculate since we'll get the hit every update.
        /// </summary>
        public override void UpdateMotion()
        {
            // Set the default behavior
            if (!TestUpdate())
            {
                // Deactivating and returning skips the blocking, velocity and trend-data steps for
                // this cycle.
                Deactivate();
                return;
            }

            // If we're blocked, adjust the input magnitude based on the angle
            if (mController.State.IsForwardPathBlocked)
            {
                // Angle between the surface normal of the blocking obstacle and the avatar's
                // forward. Walking straight into a wall gives a normal opposite to forward, so the
                // angle is about 180.
                float lAngle = Vector3.Angle(mController.State.ForwardPathBlockNormal, mController.transform.forward);
                // Head-on contact gives 0 here, and a glancing contact gives a larger value.
                float lBumperAngle = 180f - lAngle;

                // Scales input by bumper angle over ForwardBumperBlendAngle, capped at 1. For
                // example, with a blend angle of 45, a contact angle of 150 gives 30/45 = 0.667,
                // so 0.9 input becomes 0.6. A head-on hit (bumper 0) gives 0, and any bumper angle
                // at or above the blend angle leaves input unchanged.
                float lMagnitude = mController.State.InputMagnitudeTrend.Value * Mathf.Min(1f, lBumperAngle / mController.ForwardBumperBlendAngle);
                // Replace overwrites the trend's value, so TestUpdate and the animator see the
                // reduced magnitude in this cycle.
                mController.State.InputMagnitudeTrend.Replace(lMagnitude);
            }

            // Calculate the direction we're looking
            if (IsInRunState)
            {
                // The return value is not used here; the method stores its result in
                // mAngularVelocity.
                DetermineAngularVelocity();
                // Velocity is computed only once the animator is in the sub-state machine; before
                // that, angular and linear velocity are not recomputed in this method.
                DetermineVelocity();
            }

            // Set when the animator should use the motor's trended data versus the instantaneous data

            string lCurrentStateName = mController.GetAnimatorStateName(mMotionLayer.AnimatorLayerIndex);

            // Matched by state name only, so during transitions into or out of these states the
            // animator gets instantaneous data.
            if (lCurrentStateName == ANIM_NAME_RUN ||
                lCurrentStateName == ANIM_NAME_RUNLEFT135 ||
                lCurrentStateName == ANIM_NAME_RUNLEFT180 ||
                lCurrentStateName == ANIM_NAME_RUNRIGHT135 ||
                lCurrentStateName == ANIM_NAME_RUNRIGHT180)
            {
                // Run and the four run pivots use trended input, which changes gradually from
                // frame to frame.
                mUseTrendData = true;
            }
            else
            {
                // Forward, the idle pivots, rotations and all transitions use instantaneous input.
                mUseTrendData = false;
            }
        }

        /// <summary>
        /// Calculate the angular velocity that the animation is requesting.
        /// </summary>
        /// <returns>Vector3 containing the angular velocity.</returns>
        protected override Vector3 DetermineAngularVelocity()
        {
            // Reset first so that pivot states return zero and the pivot animation alone turns the
            // avatar.
            mAngularVelocity = Vector3.zero;

            // Outside pivots, turning is driven by code, and CleanRootMotion discards the
            // animation's own rotation to match.
            if (!IsInPivotState)
            {
                // Angle from the avatar's forward to the input direction, scaled by RotationSpeed.
                float lRotations = mController.State.InputFromAvatarAngle * mController.RotationSpeed;
                // For angles over 10 the rate is proportional to the angle: 45 degrees at
                // RotationSpeed 360 gives 45*360/90 = 180 per second.
                if (Mathf.Abs(mController.State.InputFromAvatarAngle) > 10f)
                {
                    lRotations /= 90f;
                }
                else if (Mathf.Abs(lRotations * Time.deltaTime) > Mathf.Abs(mController.State.InputFromAvatarAngle))
                {
                    // For small angles the undivided rate is large (5 * 360 = 1800), so it is
                    // clamped so one frame turns exactly the remaining angle. With deltaTime 0.02,
                    // 1800 * 0.02 = 36 > 5, giving 5 / 0.02 = 250. When deltaTime is 0, the left
                    // side of the test is 0 and this division is not reached.
                    lRotations = mController.State.InputFromAvatarAngle / Time.deltaTime;
                }

                // Only yaw is set; pitch and roll stay zero.
                mAngularVelocity.y = lRotations;
            }

            return mAngularVelocity;
        }

        /// <summary>
        /// Provides a final override to the root motion values.
        /// </summary>
        /// <param name="rVelocityDelta">Velocity being applied by the root motion</param>
        /// <param name="rRotationDelta">Rotation being applied by the root motion</param>
        public override void CleanRootMotion(ref Vector3 rVelocityDelta, ref Quaternion rRotationDelta)
        {
            // Sideways root motion is dropped, so the avatar moves only along its forward axis.
            rVelocityDelta.x = 0f;

            // Backward root motion is clamped to zero, so an animation that drifts back does not
            // move the avatar backwards.
            if (rVelocityDelta.z < 0f)
            {
                rVelocityDelta.z = 0f;
            }

            // Outside pivots, the animation's rotation is replaced by identity, leaving
            // DetermineAngularVelocity as the only source of turning. Inside pivots, the animated
            // rotation passes through, which is why DetermineAngularVelocity returns zero there.
            if (!IsInPivotState)
            {
                rRotationDelta = Quaternion.identity;
            }
        }

        /// <summary>
        /// Called to determine when the motion should activate based on the current state the
        /// animator is in. This allows for blended motions.
        /// </summary>
        /// <param name="rLastStateID">Animator state we transitioned from.</param>
        /// <param name="rNewStateID">Animator state we transitioned to.</param>
        public override void OnAnimatorStateChange(int rLastStateID, int rNewStateID)
        {
        }

        /// <summary>
        /// True while the motion layer's animator state or transition lies in AdventureForward-SM.
        /// Both TestUpdate and UpdateMotion query it, and each call reads the names again.
        /// </summary>
        public bool IsInRunState
        {
            get
            {
                // State and transition names come from the motion layer's animator layer index.
                string lAnimationStateName = mController.GetAnimatorStateName(mMotionLayer.AnimatorLayerIndex);
                string lAnimationStateTransitionName = mController.GetAnimatorStateTransitionName(mMotionLayer.AnimatorLayerIndex);

                // An empty state name means no state is known yet, and that counts as not running
                // even if the transition name would match.
                if (lAnimationStateName.Length == 0)
                {
                    // Substring matching accepts transitions in either direction. For example,
                    // "Base Layer.AdventureForward-SM.Run -> Base Layer.Idle-SM.Idle_Casual" still
                    // counts, so the motion keeps running while blending out to idle.
                    return false;
                }
                else if (lAnimationStateName.IndexOf("AdventureForward-SM") >= 0 || lAnimationStateTransitionName.IndexOf("AdventureForward-SM") >= 0) { return true; }

                return false;
            }
        }

        /// <summary>
        /// True while the animator is in, entering, or (for run pivots) returning from a turn
        /// animation whose own rotation should move the avatar.
        /// </summary>
        public bool IsInPivotState
        {
            get
            {
                // Reads names through mAnimatorLayerIndex, not mMotionLayer.AnimatorLayerIndex as
                // IsInRunState does.
                string lAnimationStateName = mController.GetAnimatorStateName(mAnimatorLayerIndex);
                string lAnimationTransitionName = mController.GetAnimatorStateTransitionName(mAnimatorLayerIndex);

                // Run pivots count from the Run-to-pivot transition through the pivot state and
                // the transition back to Run. Idle pivots and rotations count on their Entry or
                // AnyState transition in and on their state, but not on any transition out.
                if (lAnimationTransitionName == ANIM_NAME_RUN_RUNLEFT135 ||
                    lAnimationStateName == ANIM_NAME_RUNLEFT135 ||
                    lAnimationTransitionName == ANIM_NAME_RUNLEFT135_RUN ||
                    lAnimationTransitionName == ANIM_NAME_RUN_RUNLEFT180 ||
                    lAnimationStateName == ANIM_NAME_RUNLEFT180 ||
                    lAnimationTransitionName == ANIM_NAME_RUNLEFT180_RUN ||
                    lAnimationTransitionName == ANIM_NAME_RUN_RUNRIGHT135 ||
                    lAnimationStateName == ANIM_NAME_RUNRIGHT135 ||
                    lAnimationTransitionName == ANIM_NAME_RUNRIGHT135_RUN ||
                    lAnimationTransitionName == ANIM_NAME_RUN_RUNRIGHT180 ||
                    lAnimationStateName == ANIM_NAME_RUNRIGHT180 ||
                    lAnimationTransitionName == ANIM_NAME_RUNRIGHT180_RUN ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_IDLELEFT90 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_IDLELEFT135 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_IDLELEFT180 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_IDLERIGHT90 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_IDLERIGHT135 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_IDLERIGHT180 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_IDLELEFT90 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_IDLELEFT135 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_IDLELEFT180 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_IDLERIGHT90 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_IDLERIGHT135 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_IDLERIGHT180 ||
                    lAnimationStateName == ANIM_NAME_IDLELEFT90 ||
                    lAnimationStateName == ANIM_NAME_IDLELEFT135 ||
                    lAnimationStateName == ANIM_NAME_IDLELEFT180 ||
                    lAnimationStateName == ANIM_NAME_IDLERIGHT90 ||
                    lAnimationStateName == ANIM_NAME_IDLERIGHT135 ||
                    lAnimationStateName == ANIM_NAME_IDLERIGHT180 ||                    
                    lAnimationStateName == ANIM_NAME_ROTATELEFT90 ||
                    lAnimationStateName == ANIM_NAME_ROTATELEFT135 ||
                    lAnimationStateName == ANIM_NAME_ROTATERIGHT90 ||
                    lAnimationStateName == ANIM_NAME_ROTATERIGHT135 ||
                    lAnimationStateName == ANIM_NAME_ROTATE180 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_ROTATELEFT90 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_ROTATELEFT135 ||                    
                    lAnimationTransitionName == ANIM_NAME_ENTRY_ROTATERIGHT90 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_ROTATERIGHT135 ||
                    lAnimationTransitionName == ANIM_NAME_ENTRY_ROTATE180 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_ROTATELEFT90 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_ROTATELEFT135 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_ROTATERIGHT90 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_ROTATERIGHT135 ||
                    lAnimationTransitionName == ANIM_NAME_ANY_ROTATE180)
                {
                    // Any single exact match is enough; partial or differently named states do not
                    // match.
                    return true;
                }

                // Forward, Run, and transitions between them or out to idle fall through here and
                // use code-driven rotation.
                return false;
            }
        }
    }
}
