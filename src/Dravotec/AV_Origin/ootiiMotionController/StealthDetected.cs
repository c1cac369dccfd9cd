using UnityEngine;
using com.ootii.AI.Controllers;

namespace Dravotec.AV_Origin.ootiiMotionController
{
    /// <summary>
    /// Plays the detection animation while the stealth detection key is set.
    /// </summary>
    public class StealthDetected : MotionControllerMotion
    {
        /// <summary>
        /// The trigger system key being watched. The motion runs exactly while this key is set.
        /// </summary>
        private const string TRIGGERKEY = "STEALTH_IS_DETECTED";

        #region Constants...

        public const int PHASE_UNKNOWN = 0;

        public const int PHASE_DETECTED = 1700;

        /// <summary>
        /// Fully qualified name (with the layer)
        /// </summary>
        private const string BASE_LAYER_NAME = "Base Layer.";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_DETECTED = "Base Layer.StealthDetection.Detected";
        #endregion

        private TriggerSystem _triggerSystem;

        /// <summary>
        /// Default constructor
        /// </summary>
        public StealthDetected()
            : base()
        {
            // Priority 100 is well above ladder (20) and crouch (2), so being spotted can
            // interrupt either.
            _Priority = 100f;
            mIsStartable = true;
            mIsGravityEnabled = false;
            mIsNavMeshChangeExpected = true;

            Init();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="rController">MotionController this motion belongs to.</param>
        public StealthDetected(MotionController rController)
            : base(rController)
        {
            _Priority = 100f;
            mIsStartable = true;
            mIsGravityEnabled = false;
            mIsNavMeshChangeExpected = true;

            Init();
        }

        private void Init()
        {
            // The trigger system does not exist until gameplay starts. Until then both tests
            // return false and the motion never runs.
            GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
            {
                _triggerSystem = gameState.TriggerSystem;
            });
        }

        /// <summary>
        /// Setup the animator by adding motion specific animations.
        /// </summary>
        public override void LoadAnimatorData()
        {
            mController.AddAnimatorName(ANIM_NAME_DETECTED);
        }

        /// <summary>
        /// Determine if we should activate
        /// </summary>
        public override bool TestActivate()
        {
            if (!mIsStartable) { return false; }
            // A character who is not grounded does not start the reaction. One already playing it
            // keeps going until the key is cleared.
            if (!mController.IsGrounded) { return false; }

            return _triggerSystem != null && _triggerSystem.IsKeySet(TRIGGERKEY);
        }

        /// <summary>
        /// Update the motion
        /// </summary>
        public override bool TestUpdate()
        {
            return _triggerSystem != null && _triggerSystem.IsKeySet(TRIGGERKEY);
        }

        /// <summary>
        /// Start the behavior
        /// </summary>
        public override bool Activate(MotionControllerMotion rPrevMotion)
        {
            mIsActive = true;
            mIsActivatedFrame = true;
            mIsStartable = false;

            // Ensure Root motion works
            mController.AccumulatedVelocity = Vector3.zero;
            
            // The last argument forces the phase even if the animator already holds it, so the
            // reaction plays again each time it starts.
            mController.SetAnimatorMotionPhase(mMotionLayer.AnimatorLayerIndex, PHASE_DETECTED, true);

            return true;
        }

        /// <summary>
        /// Tells the motion it should end.
        /// </summary>
        public override void Deactivate()
        {
            mIsActive = false;
            mIsStartable = true;
            mDeactivationTime = Time.time;

            mVelocity = Vector3.zero;
            mAngularVelocity = Vector3.zero;

            // Only the field is reset, not the animator phase.
            mPhase = PHASE_UNKNOWN;
        }
        

        /// <summary>
        /// Update the phsyics of the motion
        /// </summary>
        public override void UpdateMotion()
        {
            // Ends the motion on the first update after the key is cleared.
            if (mIsActive && !TestUpdate())
            {
                Deactivate();
                return;
            }
        }
    }
}
