using UnityEngine;
using com.ootii.AI.Controllers;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Allows the avatar to crouch and stand up again.
    /// </summary>
    public class Crouch : MotionControllerMotion
    {
        #region Constants...

        /// <summary>
        /// Phase indicating that no crouch phase is set
        /// </summary>
        public const int PHASE_UNKNOWN = 0;

        /// <summary>
        /// Phase indicating that crouch state is being entered
        /// </summary>
        public const int PHASE_START = 1600;

        /// <summary>
        /// Fully qualified name (with the layer)
        /// </summary>
        private const string BASE_LAYER_NAME = "Base Layer.";

        /// <summary>
        /// Name of the enter state from idle or locomotion
        /// </summary>
        private const string ANIM_NAME_ENTER1 = "Entry -> Base Layer.Crouch.Crouching";

        /// <summary>
        /// Name of the enter state from idle or locomotion
        /// </summary>
        private const string ANIM_NAME_ENTER2 = "AnyState -> Base Layer.Crouch.Crouching";

        /// <summary>
        /// Name of the idle crouched state
        /// </summary>
        private const string ANIM_NAME_CROUCHING = "Base Layer.Crouch.Crouching";
        #endregion

        /// <summary>
        /// Radians per second squared, used to ease rotation in and out while crouched.
        /// </summary>
        [SerializeField]
        protected float mRotationAcceleration = 12.0f;

        /// <summary>
        /// A share of ActorHeight. At 0.5 a 1.8 m actor gets a 0.9 m collider, set from its base.
        /// </summary>
        [SerializeField]
        protected float mColliderHeightModifier = 0.5f;

        [SerializeField]
        protected Vector3 mCrouchCameraAttachOffset = new Vector3(0f, 1.1f, 0f);

        [SerializeField]
        protected Vector3 mCrouchCameraOffset = new Vector3(0.25f, 0f, 0f);

        [SerializeField]
        protected float mCrouchCameraDistance = 1f;

        private bool mHasEnteredState;
        /// <summary>
        /// Zero or less gives a zero-length upward ray, which is expected to hit nothing, so
        /// standing up is never blocked.
        /// </summary>
        protected float mRequiredOverheadDistance;

        private Vector3 mCachedCameraOffset;
        /// <summary>
        /// Negative infinity means the delay check in CanEnter passes on the very first crouch.
        /// </summary>
        private float mLastDisableTime = float.NegativeInfinity;
        private static RaycastHit sHitInfo;
        private float mYaw;

        /// <summary>
        /// Default constructor
        /// </summary>
        public Crouch()
            : base()
        {
            _Priority = 2;
            mIsStartable = true;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="rController">MotionController this motion belongs to.</param>
        public Crouch(MotionController rController)
            : base(rController)
        {
            _Priority = 2;
            mIsStartable = true;
        }

        #region Public API
        /// <summary>
        /// Determines how quickly the avatar will start rotating or stop rotating.
        /// </summary>
        [MotionTooltip("Determines how quickly the avatar will start rotating or stop rotating.")]
        public float RotationAcceleration
        {
            get { return mRotationAcceleration; }
            set { mRotationAcceleration = value; }
        }

        /// <summary>
        /// The percentage of the actor height the collider will be shortened to.
        /// </summary>
        public float ColliderHeightModifier
        {
            get { return mColliderHeightModifier; }
            set { mColliderHeightModifier = value; }
        }

        /// <summary>
        /// The CameraRigAttachOffset to use while crouched.
        /// </summary>
        public Vector3 CrouchCameraAttachOffset
        {
            get { return mCrouchCameraAttachOffset; }
            set { mCrouchCameraAttachOffset = value; }
        }

        /// <summary>
        /// The CameraOffset to use while crouched.
        /// </summary>
        public Vector3 CrouchCameraOffset
        {
            get { return mCrouchCameraOffset; }
            set { mCrouchCameraOffset = value; }
        }

        /// <summary>
        /// The CameraDistance to use while crouched.
        /// </summary>
        public float CrouchCameraDistance
        {
            get { return mCrouchCameraDistance; }
            set { mCrouchCameraDistance = value; }
        }

        /// <summary>
        /// When greater than 0, a test will be made to determine if we can exit crouch.
        /// </summary>
        [MotionTooltip("When greater than 0, a test will be made to determine if we can exit crouch.")]
        public float RequiredOverheadDistance
        {
            get { return mRequiredOverheadDistance; }
            set { mRequiredOverheadDistance = value; }
        }
        #endregion

        /// <summary>
        /// Setup the animator by adding motion specific animations.
        /// </summary>
        public override void LoadAnimatorData()
        {
            mController.AddAnimatorName(ANIM_NAME_ENTER1);
            mController.AddAnimatorName(ANIM_NAME_ENTER2);
            mController.AddAnimatorName(ANIM_NAME_CROUCHING);
        }

        /// <summary>
        /// Constant delay between the last crouch to allow going into crouch state.
        /// Should fix some issues with "pulsing".
        /// </summary>
        private const float mActivateDelay = 0.75f;

        /// <summary>
        /// Determines if we can initiate the behavior
        /// </summary>
        public bool CanEnter
        {
            get
            {
                if (!mIsStartable) { return false; }
                if (!mController.IsGrounded) { return false; }
                // Waits 0.75 s after the last exit before crouch can start again, so holding the
                // toggle cannot flicker the stance.
                if (Time.timeSinceLevelLoad < mLastDisableTime + mActivateDelay) { return false; }

                return (mController.State.Stance == MotionControllerStance.CROUCH ||
                        mController.State.Stance == MotionControllerStance.NONE ||
                        mController.State.Stance == MotionControllerStance.STAND);
            }
        }

        /// <summary>
        /// Determines if we can leave the crouch behavior
        /// </summary>
        public bool CanExit
        {
            get { return !mController.SafeRaycastAll(mController.transform.position, Vector3.up, out sHitInfo, mRequiredOverheadDistance, mController.PlayerMask); }
        }

        /// <summary>
        /// Determine if the behavior should activate
        /// </summary>
        public override bool TestActivate()
        {
            if (!CanEnter) { return false; }

            // The same toggle button both enters and leaves crouch. TestUpdate handles leaving.
            if (mController._UseInput && InputCacher.GetButtonDown("ToggleCrouch"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Test for if the motion should continue to update
        /// </summary>
        public override bool TestUpdate()
        {
            // On the first frame the animator has not yet changed state, so the checks below would
            // end the motion at once.
            if (mIsActivatedFrame) { return true; }

            // Only after the crouch state has been reached does leaving it end the motion. This
            // keeps it alive through the enter transition.
            if (mHasEnteredState && !IsInCrouchState) { return false; }
            if (mController.State.Stance != MotionControllerStance.CROUCH) { return false; }

            if (mController._UseInput && InputCacher.GetButtonDown("ToggleCrouch") && CanExit)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Allows the motion to initialize itself when it is activated. This
        /// can be used for setting the state and other one-time actions
        /// </summary>
        /// <param name="rPrevMotion">Handle to the motion that was running before this one</param>
        public override bool Activate(MotionControllerMotion rPrevMotion)
        {
            mHasEnteredState = false;

            mController.Stance = MotionControllerStance.CROUCH;
            mController.SetAnimatorMotionPhase(mMotionLayer.AnimatorLayerIndex, PHASE_START, true);

            // Stores the default rig offset instead of the current one, so standing up goes back
            // to the default even if a blend was still running.
            mCachedCameraOffset = mController.DefaultCameraRigOffset;
            mController.SmoothTransitionCameraRigOffset(CrouchCameraAttachOffset, 0.25f);
            mController.SmoothTransitionCameraDistance(CrouchCameraDistance, 0.25f);
            mController.SmoothTransitionCameraOffset(CrouchCameraOffset, 0.25f);

            return base.Activate(rPrevMotion);
        }

        /// <summary>
        /// Tells the motion it should end.
        /// </summary>
        public override void Deactivate()
        {
            // Another motion may already have changed the stance; that stance is left as it is.
            if (mController.Stance == MotionControllerStance.CROUCH)
            {
                mController.Stance = MotionControllerStance.NONE;
            }

            mController.SmoothTransitionCameraRigOffset(mCachedCameraOffset, 0.5f);
            mController.SmoothTransitionCameraDistance(mController.DefaultCameraDistance, 0.5f);
            mController.SmoothTransitionCameraOffset(Vector3.zero, 0.5f);

            // The collider is reset on every exit, including exits forced by another motion.
            mController.ResetColliderHeight();

            // This time starts the re-entry delay in CanEnter.
            mLastDisableTime = Time.timeSinceLevelLoad;

            base.Deactivate();
        }

        /// <summary>
        /// Update the physics of the motion
        /// </summary>
        public override void UpdateMotion()
        {
            if (!TestUpdate())
            {
                Deactivate();
                return;
            }

            DetermineAngularVelocity();
            DetermineVelocity();
            mUseTrendData = true;

            if (!mHasEnteredState && IsInCrouchState)
            {
                mHasEnteredState = true;
            }

            if (mController.CompareAnimatorStateName(mAnimatorLayerIndex, ANIM_NAME_CROUCHING))
            {
                mController.SetColliderHeightAtBase(mController.ActorHeight * ColliderHeightModifier);
            }
        }

        /// <summary>
        /// Allow the motion to determine its own angular velocity
        /// </summary>
        /// <returns>Velocity the motion is requesting for this update</returns>
        protected override Vector3 DetermineAngularVelocity()
        {
            // This value is overwritten by the next line, so mYaw has no effect.
            mAngularVelocity.y = mYaw;
            mAngularVelocity = Vector3.zero;

            float lDesiredSpeed = mController.State.InputFromAvatarAngle * mController.RotationSpeed;
            // For large turns the speed is scaled down by 90. For small ones it is capped so one
            // frame cannot turn past the input angle: with a 4 degree angle and a 0.02 s frame,
            // the most is 200 degrees per second.
            if (Mathf.Abs(mController.State.InputFromAvatarAngle) > 10f)
            {
                lDesiredSpeed /= 90f;
            }
            else if (Mathf.Abs(lDesiredSpeed * Time.deltaTime) > Mathf.Abs(mController.State.InputFromAvatarAngle))
            {
                lDesiredSpeed = mController.State.InputFromAvatarAngle / Time.deltaTime;
            }

            mAngularVelocity.y = lDesiredSpeed;

            return new Vector3(0f, lDesiredSpeed * Time.deltaTime, 0f);
        }

        /// <summary>
        /// Determines if we are in the "Crouching" animator state
        /// </summary>
        public bool IsInCrouchState
        {
            get
            {
                string stateName = mController.GetAnimatorStateName(mAnimatorLayerIndex);
                string transitionName = mController.GetAnimatorStateTransitionName(mAnimatorLayerIndex);
                // The enter transitions count as crouching, so TestUpdate does not end the motion
                // before the Crouching state starts.
                if (transitionName == ANIM_NAME_ENTER1 || transitionName == ANIM_NAME_ENTER2 || stateName == ANIM_NAME_CROUCHING)
                {
                    return true;
                }
                return false;
            }
        }
    }
}
