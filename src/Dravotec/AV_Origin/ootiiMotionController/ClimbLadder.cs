/*
 * Moves the avatar onto a ladder, along it and off again, as a motion that the motion controller
 * drives. A ladder comes either from MountLadder or from a short forward raycast in TestActivate.
 * Activate then records how far the avatar is from the mount point and sets the mount phase, and
 * UpdateMotion blends that gap away while the mount animation plays. OnAnimatorStateChange moves
 * mPhase from mount to on-ladder to dismount as animator states change, snapping the transform at
 * each switch. LateUpdateMotion keeps the avatar on the ladder line while mounted. Activate and
 * Deactivate form a pair: Deactivate restores the collision settings that Activate saved and
 * raises OnDismountedEvent.
 */
using System;
using UnityEngine;
using com.ootii.AI.Controllers;

namespace Dravotec.AV_Origin.ootiiMotionController
{
    /// <summary>
    /// Allows the avatar to Mount, Dismount and TraverseLadders defined in the scene.
    /// </summary>
    public class ClimbLadder : MotionControllerMotion
    {
        #region Constants...

        /// <summary>
        /// Each phase value is passed to SetAnimatorMotionPhase, and mPhase mirrors the last one
        /// set. IsMounted also checks mPhase, so a climbing animator state counts as mounted only
        /// once the phase is on-ladder.
        /// </summary>
        public const int PHASE_UNKNOWN = 0;

        public const int PHASE_MOUNT_BOTTOM = 1500;
        public const int PHASE_MOUNT_TOP = 1501;
        public const int PHASE_ONLADDER = 1502;
        public const int PHASE_DISMOUNT_BOTTOM = 1503;
        public const int PHASE_DISMOUNT_TOP = 1504;

        /// <summary>
        /// Fully qualified name (with the layer)
        /// </summary>
        private const string BASE_LAYER_NAME = "Base Layer.";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_MOUNT_TOP_A = "Base Layer.Ladder.Mount.MountTop_A";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_MOUNT_TOP_B = "Base Layer.Ladder.Mount.MountTop_B";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_MOUNT_BOTTOM = "Base Layer.Ladder.Mount.MountBottom";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_LADDER_IDLE_LEFT = "Base Layer.Ladder.OnLadder.IdleLeft";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_LADDER_IDLE_RIGHT = "Base Layer.Ladder.OnLadder.IdleRight";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_LADDER_UP_LEFT = "Base Layer.Ladder.OnLadder.UpLeft";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_LADDER_UP_RIGHT = "Base Layer.Ladder.OnLadder.UpRight";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_LADDER_DOWN_LEFT = "Base Layer.Ladder.OnLadder.DownLeft";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_LADDER_DOWN_RIGHT = "Base Layer.Ladder.OnLadder.DownRight";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_DISMOUNT_TOP = "Base Layer.Ladder.Dismount.DismountTop";

        /// <summary>
        /// Animation
        /// </summary>
        private const string ANIM_NAME_DISMOUNT_BOTTOM = "Base Layer.Ladder.Dismount.DismountBottom";
        #endregion

        #region Inspector Properties...

        /// <summary>
        /// Every position offset below is in the ladder's own frame: GetLadderPosition rotates it
        /// by LadderForwardRotation before adding it to a point on the line from ladder bottom to
        /// ladder top.
        /// </summary>
        [SerializeField]
        private Vector3 mOnLadderPositionOffset;
        /// <summary>
        /// Euler angles applied after LadderForwardRotation each time the avatar is snapped onto
        /// the ladder or into a dismount pose.
        /// </summary>
        [SerializeField]
        private Vector3 mOnLadderRotationOffset;
        [SerializeField]
        private Vector3 mTopMountLadderPositionOffset;
        [SerializeField]
        private Vector3 mBottomMountLadderPositionOffset;
        [SerializeField]
        private Vector3 mTopDisountLadderPositionOffset;
        [SerializeField]
        private Vector3 mBottomDisountLadderPositionOffset;
        /// <summary>
        /// A down-climb state that starts with the avatar less than this height above the ladder
        /// bottom switches to the bottom dismount. With the bottom at 0 and the avatar at 0.2, 0.2
        /// &lt; 0.25, so it dismounts.
        /// </summary>
        [SerializeField]
        private float mBottomDismountHeight = 0.25f;
        /// <summary>
        /// An up-climb state that starts with the avatar less than this distance below the ladder
        /// top switches to the top dismount. With the top at 5 and the avatar at 3, 2 &lt; 2.25, so
        /// it dismounts.
        /// </summary>
        [SerializeField]
        private float mTopDismountHeight = 2.25f;
        /// <summary>
        /// Read only in TestActivate, and only while no ladder has been set through MountLadder.
        /// </summary>
        [SerializeField]
        private bool mEnableAutoClimb;
        /// <summary>
        /// Read each frame in UpdateMotion, which then feeds constant vertical input to the
        /// controller state.
        /// </summary>
        [SerializeField]
        private bool mAutoTraverseLadders;

        /// <summary>
        /// Raised at the end of every Deactivate, whether or not a dismount animation finished.
        /// </summary>
        public event EventHandler<EventArgs> OnDismountedEvent;


        [MotionTooltip("The positional offset when on the ladder.")]
        public Vector3 OnLadderPositionOffset
        {
            get { return mOnLadderPositionOffset; }
            set { mOnLadderPositionOffset = value; }
        }

        [MotionTooltip("The rotational offset when on the ladder.")]
        public Vector3 OnLadderRotationOffset
        {
            get { return mOnLadderRotationOffset; }
            set { mOnLadderRotationOffset = value; }
        }

        [MotionTooltip("The positional offset of the top mount.")]
        public Vector3 TopMountLadderPositionOffset
        {
            get { return mTopMountLadderPositionOffset; }
            set { mTopMountLadderPositionOffset = value; }
        }

        [MotionTooltip("The positional offset of the bottom mount.")]
        public Vector3 BottomMountLadderPositionOffset
        {
            get { return mBottomMountLadderPositionOffset; }
            set { mBottomMountLadderPositionOffset = value; }
        }

        [MotionTooltip("The positional offset of the top dismount.")]
        public Vector3 TopDisountLadderPositionOffset
        {
            get { return mTopDisountLadderPositionOffset; }
            set { mTopDisountLadderPositionOffset = value; }
        }

        [MotionTooltip("The positional offset of the bottom dismount.")]
        public Vector3 BottomDisountLadderPositionOffset
        {
            get { return mBottomDisountLadderPositionOffset; }
            set { mBottomDisountLadderPositionOffset = value; }
        }

        [MotionTooltip("The height we are on the ladder before we start dismounting instead of moving down.")]
        public float BottomDismountHeight
        {
            get { return mBottomDismountHeight; }
            set { mBottomDismountHeight = value; }
        }

        [MotionTooltip("The height we are on the ladder before we start dismounting instead of moving up.")]
        public float TopDismountHeight
        {
            get { return mTopDismountHeight; }
            set { mTopDismountHeight = value; }
        }

        [MotionTooltip("Allows for walking up to a ladder and automatically mounting.")]
        public bool EnableAutoClimb
        {
            get { return mEnableAutoClimb; }
            set { mEnableAutoClimb = value; }
        }

        [MotionTooltip("Enabling this will automatically move the character up/down on the ladder.")]
        public bool AutoTraverseLadders
        {
            get { return mAutoTraverseLadders; }
            set { mAutoTraverseLadders = value; }
        }
        

        #endregion

        #region Member Variables...

        /// <summary>
        /// What we are climbing
        /// </summary>
        protected ILadder mLadder;

        /// <summary>
        /// Where we are going to start the climb
        /// </summary>
        protected Vector3 mLocalGrabPosition = Vector3.zero;

        /// <summary>
        /// Flag storing if we are mounting/dismounting the top or the bottom of the ladder
        /// </summary>
        protected bool mMountFromTop;

        /// <summary>
        /// The full gap from the avatar to the mount point, captured in Activate and applied
        /// gradually during the mount blend.
        /// </summary>
        private Vector3 mStartPositionOffset;
        /// <summary>
        /// The part of mStartPositionOffset already added to the transform. Each frame adds only
        /// the difference, so root motion applied in between is not overwritten.
        /// </summary>
        private Vector3 mShiftedPositionOffset;
        private Quaternion mStartRotationOffset;
        /// <summary>
        /// Rotation already applied by the mount blend, undone before the new blended rotation is
        /// applied.
        /// </summary>
        private Quaternion mShiftedRotationOffset;

        // layer collisions ignoring

        private bool[] _layerCollisions = new bool[32];

        #endregion

        #region Constructors ...

        /// <summary>
        /// Default constructor
        /// </summary>
        public ClimbLadder() : base()
        {
            // Gravity is disabled because the ladder motion sets height itself; DetermineGrounding
            // also reports no ground while this motion runs.
            _Priority = 20f;
            mIsStartable = true;
            mIsGravityEnabled = false;
            mIsNavMeshChangeExpected = true;
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="rController">MotionController this motion belongs to.</param>
        public ClimbLadder(MotionController rController) : base(rController)
        {
            _Priority = 20f;
            mIsStartable = true;
            mIsGravityEnabled = false;
            mIsNavMeshChangeExpected = true;
        }

        #endregion

        /// <summary>
        /// Specifies which ladder to mount
        /// </summary>
        /// <param name="ladder">The ladder to mount</param>
        /// <param name="mountFromTop">True if we should mount from the top</param>
        public void MountLadder(ILadder ladder, bool mountFromTop = false)
        {
            // A ladder set here makes TestActivate return true at the next grounded, startable
            // check and skips the auto-climb raycast.
            mLadder = ladder;
            mMountFromTop = mountFromTop;
        }

        /// <summary>
        /// Setup the animator by adding motion specific animations.
        /// </summary>
        public override void LoadAnimatorData()
        {
            // Registers every state name that the IsMounting, IsMounted, IsDismounting and
            // OnAnimatorStateChange checks compare against, including lookups in AnimatorStateIDs.
            mController.AddAnimatorName(ANIM_NAME_MOUNT_TOP_A);
			mController.AddAnimatorName(ANIM_NAME_MOUNT_TOP_B);
            mController.AddAnimatorName(ANIM_NAME_MOUNT_BOTTOM);

            mController.AddAnimatorName(ANIM_NAME_LADDER_IDLE_LEFT);
            mController.AddAnimatorName(ANIM_NAME_LADDER_IDLE_RIGHT);
            mController.AddAnimatorName(ANIM_NAME_LADDER_UP_LEFT);
            mController.AddAnimatorName(ANIM_NAME_LADDER_UP_RIGHT);
            mController.AddAnimatorName(ANIM_NAME_LADDER_DOWN_LEFT);
            mController.AddAnimatorName(ANIM_NAME_LADDER_DOWN_RIGHT);

            mController.AddAnimatorName(ANIM_NAME_DISMOUNT_TOP);
            mController.AddAnimatorName(ANIM_NAME_DISMOUNT_BOTTOM);
        }

        /// <summary>
        /// Determine if we should activate
        /// </summary>
        public override bool TestActivate()
        {
            if (!mIsStartable) { return false; }
            if (!mController.IsGrounded) { return false; }

            // Setup a ladder if we're auto climbing
            if (mEnableAutoClimb && mLadder == null)
            {
                RaycastHit rLadderHit = new RaycastHit();
                // The ray starts 0.25 above the avatar's position and runs forward for half the
                // actor scale, hitting only colliders on layer 9 of the mask.
                Vector3 lRayStart = mController.CharController.transform.position + new Vector3(0f, 0.25f, 0f);
                int lMask = (1 << 9);
                if (mController.SafeRaycast(lRayStart, mController.CharController.transform.forward, out rLadderHit, 0.5f * mController.ActorScale, lMask))
                {
                    // A hit collider without an ILadder component leaves mLadder null, so
                    // activation fails.
                    mLadder = rLadderHit.collider.GetComponent<ILadder>();
                    if (mLadder != null)
                    {
                        // Mounts from whichever end is nearer the hit point. For a ladder from y 0
                        // to y 4 hit at y 0.25, the bottom is nearer, so it mounts from the
                        // bottom.
                        mMountFromTop = (Vector3.Distance(mLadder.LadderBottom, rLadderHit.point) > Vector3.Distance(mLadder.LadderTop, rLadderHit.point));

                        Vector3 lPosition = (mMountFromTop ? GetTopMountPosition(mLadder) : GetBottomMountPosition(mLadder));
                        // The ladder is rejected unless the avatar already stands within 0.3 of
                        // the chosen mount point, so the later blend only corrects a small gap.
                        // Because mLadder is cleared, the next check raycasts again.
                        if (Vector3.Distance(lPosition, mController.CharController.transform.position) > 0.3f)
                        {
                            mLadder = null;
                        }
                    }
                }
            }

            return (mLadder != null);
        }

        /// <summary>
        /// Start the behavior
        /// </summary>
        public override bool Activate(MotionControllerMotion rPrevMotion)
        {
            // Without a ladder, from MountLadder or auto-climb, nothing is changed and the motion
            // does not start.
            if (mLadder == null) { return false; }

            mIsActive = true;
            mIsActivatedFrame = true;
            // Cleared so the motion is not restarted while active; Deactivate sets it back.
            mIsStartable = false;

            if (mLadder.Collider != null && mLadder.Collider.enabled)
            {
                // Lets the avatar overlap the ladder's own collider. Deactivate undoes this only
                // under the same enabled check.
                Physics.IgnoreCollision(mController.CharController.GetComponent<Collider>(), mLadder.Collider, true);
            }
            
            // Ensure Root motion works
            mController.AccumulatedVelocity = Vector3.zero;

            ControllerState lState = mController.State;

            Vector3 lStartPosition = Vector3.zero;
            Quaternion lForwardRotation = Quaternion.identity;

            if (mMountFromTop)
            {
                lStartPosition = GetTopMountPosition(mLadder);
                // Both branches face the avatar along the ladder's forward rotation and differ
                // only in start point and phase.
                lForwardRotation = mLadder.LadderForwardRotation;

                mPhase = PHASE_MOUNT_TOP;
                mController.SetAnimatorMotionPhase(mAnimatorLayerIndex, PHASE_MOUNT_TOP);
            }
            else
            {
                lStartPosition = GetBottomMountPosition(mLadder);
                lForwardRotation = mLadder.LadderForwardRotation;

                mPhase = PHASE_MOUNT_BOTTOM;
                mController.SetAnimatorMotionPhase(mAnimatorLayerIndex, PHASE_MOUNT_BOTTOM);
            }

            mShiftedPositionOffset = Vector3.zero;
            // For a mount point at (0,0,1) from the avatar, this stores (0,0,1), which
            // UpdateMotion spreads over the first half of the mount animation.
            mStartPositionOffset =  lStartPosition - mController.transform.position;

            mShiftedRotationOffset = Quaternion.identity;
            // The yaw needed to turn the avatar's forward onto the ladder's forward, blended in
            // over the whole mount animation.
            mStartRotationOffset = Quaternion.FromToRotation(mController.transform.forward, lForwardRotation * Vector3.forward);



            mController.State = lState;


            // temporarily ignore collisions of all layers with the player's layer while on the ladder

            int playerLayerIndex = (mController.CharController.gameObject.layer);
            // The array has one entry per Unity layer (32). Each current ignore flag against the
            // player's layer is saved before all of them are forced on, so Deactivate can restore
            // the prior matrix.
            for (int i = 0; i < _layerCollisions.Length; i++)
            {
                _layerCollisions[i] = Physics.GetIgnoreLayerCollision(i, playerLayerIndex);
                Physics.IgnoreLayerCollision(i, playerLayerIndex, true);
            }


            return true;
        }

        /// <summary>
        /// Tells the motion it should end.
        /// </summary>
        public override void Deactivate()
        {
            mIsActive = false;
            mIsStartable = true;
            // The time of this deactivation.
            mDeactivationTime = Time.time;

            // Clear the velocities
            mVelocity = Vector3.zero;
            mAngularVelocity = Vector3.zero;
            if (mLadder.Collider != null && mLadder.Collider.enabled)
            {
                Physics.IgnoreCollision(mController.CharController.GetComponent<Collider>(), mLadder.Collider, false);
            }
            // Cleared so TestActivate needs a new ladder, from MountLadder or the raycast, before
            // climbing again.
            mLadder = null;

            // If we are still dismounting at the deactivate, just end us in an idle state
            if (mPhase == PHASE_DISMOUNT_BOTTOM || mPhase == PHASE_DISMOUNT_TOP)
            {
                mPhase = PHASE_UNKNOWN;
                mController.SetAnimatorMotionPhase(mAnimatorLayerIndex, PHASE_UNKNOWN);
            }


            // restore collision ignoring

            int playerLayerIndex = (mController.CharController.gameObject.layer);
            // Writes back the flags saved in Activate; the saved values come only from the last
            // Activate.
            for (int i = 0; i < _layerCollisions.Length; i++)
            {
                Physics.IgnoreLayerCollision(i, playerLayerIndex, _layerCollisions[i]);
            }


            // Event raising
            EventHelper.RaiseEvent(this, OnDismountedEvent, EventArgs.Empty);
        }

        /// <summary>
        /// Determine grounding. Through this function, motions can
        /// change the way the character grounds itself or if it even
        /// responds to gravity.
        /// 
        /// To override this behavior, you'll want to make changes to the
        /// state before calling this base function.
        /// </summary>
        /// <param name="rState">ControllerState containing the information</param>
        public override bool DetermineGrounding(ref ControllerState rState)
        {
            // Always reports not grounded, so grounding logic does not pull the avatar off the
            // ladder.
            return false;
        }

        /// <summary>
        /// Called at the end of the Update(). This gives the motion the ability
        /// to clean up any of the root motion values so there aren't artifacts.
        /// </summary>
        public override void CleanRootMotion(ref Vector3 rVelocityDelta, ref Quaternion rRotationDelta)
        {
            // Outside the mount, climb and dismount states, all root motion is dropped.
            if (!IsMounting && !IsMounted && !IsDismounting)
            {
                rVelocityDelta = Vector3.zero;
                rRotationDelta = Quaternion.identity;
            }

            // While mounting and climbing, only vertical root motion is kept. Horizontal placement
            // comes from the mount blend and the snap in LateUpdateMotion, and rotation is set
            // directly. Dismount root motion passes through unchanged.
            if (IsMounting)
            {
                rVelocityDelta.x = 0f;
                rVelocityDelta.z = 0f;
                rRotationDelta = Quaternion.identity;
            }

            if (IsMounted)
            {
                rVelocityDelta.x = 0f;
                rVelocityDelta.z = 0f;
                rRotationDelta = Quaternion.identity;
            }
        }

        /// <summary>
        /// Update the phsyics of the motion
        /// </summary>
        public override void UpdateMotion()
        {
            // With zero delta time, as when paused, nothing is updated.
            if (Time.deltaTime == 0f) { return; }

            // Normalized time of the current state, where 1 is one full play of the clip; it
            // drives the dismount end and the mount blend.
            float lAnimTime = mController.State.AnimatorStates[mAnimatorLayerIndex].StateInfo.normalizedTime;

            mVelocity = Vector3.zero;
            mAngularVelocity = Vector3.zero;

            // Ends the motion once a dismount animation is 90% through and resets the animator
            // phase to idle.
            if (IsDismounting && lAnimTime >= 0.9f)
            {
                Deactivate();

                mPhase = PHASE_UNKNOWN;
                mController.SetAnimatorMotionPhase(mAnimatorLayerIndex, PHASE_UNKNOWN);
            }

            if (IsMountingBlend)
            {
                // Position reaches the full offset halfway through the clip. At normalized time
                // 0.25 the ratio is 0.5, so with an offset of (0,0,1) the transform has moved 0.5
                // of the way in total.
                float lRatio = Mathf.Clamp01(lAnimTime * 2);
                Vector3 lPositionOffset = mStartPositionOffset * lRatio;
                // Adds only this frame's extra share: the new partial offset minus what was
                // already applied.
                mController.transform.position = mController.transform.position + lPositionOffset - mShiftedPositionOffset;
                mShiftedPositionOffset = lPositionOffset;

                // Unlike position, rotation blends over the whole clip. Quaternion.Lerp clamps its
                // factor, so it stops at the full turn once the time reaches 1.
                Quaternion lRotationOffset = Quaternion.Lerp(Quaternion.identity, mStartRotationOffset, lAnimTime);
                // Undoes the previous partial turn and applies the new one, so the blend never
                // builds up beyond mStartRotationOffset.
                mController.transform.rotation = mController.transform.rotation * (lRotationOffset * Quaternion.Inverse(mShiftedRotationOffset));
                mShiftedRotationOffset = lRotationOffset;
            }

            if (AutoTraverseLadders)
            {
                ControllerState lState = mController.State;
                // Input is down when the climb began at the top and up otherwise, so the avatar
                // climbs toward the opposite end.
                lState.InputY = (mMountFromTop ? -1 : 1);
                lState.OverrideRootMotion = true;
                mController.State = lState;
            }
        }

        /// <summary>
        /// Called at the end of ProcessMotion()
        /// </summary>
        public override void LateUpdateMotion()
        {
            // While mounted, the avatar is put back on the ladder line at its current height each
            // frame, so any sideways drift is removed and only height comes from the animation.
            if (IsMounted)
            {
				mController.transform.position = GetAvatarLadderPosition(mOnLadderPositionOffset, mLadder);
				mController.transform.rotation = mLadder.LadderForwardRotation * Quaternion.Euler(mOnLadderRotationOffset);
            }
        }

        
        /// <summary>
        /// Animator callback for when the state has changed
        /// </summary>
        /// <param name="rLastStateID">Last state ID</param>
        /// <param name="rNewStateID">New state ID</param>
        public override void OnAnimatorStateChange(int rLastStateID, int rNewStateID)
        {
            // Entering a mount state sets the on-ladder phase, so the animator can move on to the
            // climbing states once the mount clip ends.
            if (rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_MOUNT_BOTTOM] ||
                rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_MOUNT_TOP_A] ||
                rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_MOUNT_TOP_B])
            {
                mPhase = PHASE_ONLADDER;
                mController.SetAnimatorMotionPhase(mAnimatorLayerIndex, PHASE_ONLADDER);
            }

            // Entering a dismount state clears the phase, and IsMounted then returns false for the
            // rest of the climb.
            if (rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_DISMOUNT_BOTTOM] ||
                rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_DISMOUNT_TOP])
            {
                mPhase = PHASE_UNKNOWN;
                mController.SetAnimatorMotionPhase(mAnimatorLayerIndex, PHASE_UNKNOWN);
            }

            if (IsMounted)
            {
                // We have finished mounting...
                if (rLastStateID == mController.AnimatorStateIDs[ANIM_NAME_MOUNT_BOTTOM] ||
                    rLastStateID == mController.AnimatorStateIDs[ANIM_NAME_MOUNT_TOP_A] ||
                    rLastStateID == mController.AnimatorStateIDs[ANIM_NAME_MOUNT_TOP_B])
                {
                    // After a bottom mount, the avatar snaps to the bottom of the ladder line.
                    // After a top mount, it snaps to 2 units below the top. For a 5-unit ladder
                    // that is (5 - 2) / 5 = 0.6, which is 3 units up. Below 2 units of height the
                    // fraction is negative and Vector3.Lerp clamps it to the bottom.
                    float lLedderHeight = mLadder.LadderTop.y - mLadder.LadderBottom.y;
                    float lLedderPercent = (rLastStateID == mController.AnimatorStateIDs[ANIM_NAME_MOUNT_BOTTOM] ? 0f : (lLedderHeight - 2f) / lLedderHeight);

                    mController.transform.position = GetLadderPosition(mOnLadderPositionOffset, lLedderPercent, mLadder);
                    mController.transform.rotation = mLadder.LadderForwardRotation * Quaternion.Euler(mOnLadderRotationOffset);
                }
            }

            if (IsMounted)
            {
                if (rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_LADDER_DOWN_LEFT] ||
                    rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_LADDER_DOWN_RIGHT])
                {
                    // Checked only when a down-climb state begins, so the dismount starts at a
                    // step boundary. The avatar is then placed at the bottom dismount offset.
                    if (GetAvatarLadderPosition(mOnLadderPositionOffset, mLadder).y - mLadder.LadderBottom.y < BottomDismountHeight)
                    {
                        mPhase = PHASE_DISMOUNT_BOTTOM;
                        mController.SetAnimatorMotionPhase(mAnimatorLayerIndex, PHASE_DISMOUNT_BOTTOM);

                        mController.transform.position = GetAvatarLadderPosition(mBottomDisountLadderPositionOffset, mLadder);
                        mController.transform.rotation = mLadder.LadderForwardRotation * Quaternion.Euler(mOnLadderRotationOffset);
                    }
                }
            }

            if (IsMounted)
            {
                if (rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_LADDER_UP_LEFT] ||
                    rNewStateID == mController.AnimatorStateIDs[ANIM_NAME_LADDER_UP_RIGHT])
                {
                    // Checked only when an up-climb state begins. Once inside TopDismountHeight of
                    // the top, the avatar is placed at the top dismount offset and the top
                    // dismount phase is set.
                    if (mLadder.LadderTop.y - GetAvatarLadderPosition(mOnLadderPositionOffset, mLadder).y < TopDismountHeight)
                    {
                        mPhase = PHASE_DISMOUNT_TOP;
                        mController.SetAnimatorMotionPhase(mAnimatorLayerIndex, PHASE_DISMOUNT_TOP);

                        mController.transform.position = GetAvatarLadderPosition(mTopDisountLadderPositionOffset, mLadder);
                        mController.transform.rotation = mLadder.LadderForwardRotation * Quaternion.Euler(mOnLadderRotationOffset);
                    }
                }
            }
        }

        /// <summary>
        /// Calculates all the position where we should start the climb.
        /// These positions are based on all the ladder dimensions as well
        /// as the avatar.
        /// </summary>
        /// <param name="ladder"></param>
        /// <returns></returns>
        public Vector3 GetBottomMountPosition(ILadder ladder)
        {
            // Fraction 0 puts the base point at the ladder bottom before the bottom-mount offset
            // is added.
            return GetLadderPosition(mBottomMountLadderPositionOffset, 0f, ladder);
        }

        /// <summary>
        /// Calculates all the position where we should start the climb.
        /// These positions are based on all the ladder dimensions as well
        /// as the avatar.
        /// </summary>
        /// <param name="ladder"></param>
        /// <returns></returns>
        public Vector3 GetTopMountPosition(ILadder ladder)
        {
            // Fraction 1 puts the base point at the ladder top before the top-mount offset is
            // added.
            return GetLadderPosition(mTopMountLadderPositionOffset, 1f, ladder);
        }

        /// <summary>
        /// Returns the positions on the ladder we should be by applying
        /// any offsets, etc.
        /// </summary>
        public Vector3 GetAvatarLadderPosition(Vector3 ladderOffset, ILadder ladder)
        {
            Vector3 lPosition = mController.transform.position;
            // The avatar's height as a fraction of the ladder's height. With the bottom at 0, the
            // top at 4 and the avatar at 1, this is 0.25; values outside 0 to 1 are clamped by the
            // Lerp in GetLadderPosition.
            float lLadderPerc = (lPosition.y - ladder.LadderBottom.y) / (ladder.LadderTop.y - ladder.LadderBottom.y);

            return GetLadderPosition(ladderOffset, lLadderPerc, ladder);
        }

        /// <summary>
        /// Returns the positions on the ladder we should be by applying
        /// any offsets, etc.
        /// </summary>
        public Vector3 GetLadderPosition(Vector3 ladderOffset, float ladderPercentage, ILadder ladder)
        {
            // Vector3.Lerp clamps the fraction, so the base point always lies on the segment
            // between the ladder's two ends.
            Vector3 lLocalPosition = Vector3.Lerp(ladder.LadderBottom, ladder.LadderTop, ladderPercentage);

            // The offset turns with the ladder, so an offset of (0,0,-0.5) stays half a unit
            // behind the ladder's forward axis whichever way the ladder faces.
            return lLocalPosition + (ladder.LadderForwardRotation * ladderOffset);
        }
        
        
        
        /// <summary>
        /// Determines if we're in a blending from mount state
        /// </summary>
        public bool IsMountingBlend
        {
            get {
                string lStateName = mController.GetAnimatorStateName(mAnimatorLayerIndex);
                // The blend runs for the bottom mount and the first top mount only; the other top
                // mount state is left to root motion and the snap when it ends.
                return (lStateName == ANIM_NAME_MOUNT_BOTTOM ||
						lStateName == ANIM_NAME_MOUNT_TOP_A); 
            }
        }
        
        /// <summary>
        /// Determines if we're in a mounting state
        /// </summary>
        public bool IsMounting
        {
            get {
                string lStateName = mController.GetAnimatorStateName(mAnimatorLayerIndex);
                // Covers all three mount states. CleanRootMotion uses it to remove horizontal root
                // motion and rotation during them.
                return (lStateName == ANIM_NAME_MOUNT_BOTTOM ||
                        lStateName == ANIM_NAME_MOUNT_TOP_A ||
						lStateName == ANIM_NAME_MOUNT_TOP_B);
            }
        }

        /// <summary>
        /// Determines if we're in a mounted state
        /// </summary>
        public bool IsMounted
        {
            get {
                string lStateName = mController.GetAnimatorStateName(mAnimatorLayerIndex);
                // Needs both a climbing state name and the on-ladder phase, so a climbing state
                // after the phase has been cleared does not count as mounted.
                return ((lStateName == ANIM_NAME_LADDER_DOWN_LEFT ||
                         lStateName == ANIM_NAME_LADDER_DOWN_RIGHT ||
                         lStateName == ANIM_NAME_LADDER_IDLE_LEFT ||
                         lStateName == ANIM_NAME_LADDER_IDLE_RIGHT ||
                         lStateName == ANIM_NAME_LADDER_UP_LEFT ||
                         lStateName == ANIM_NAME_LADDER_UP_RIGHT) &&
                         mPhase == PHASE_ONLADDER);
            }
        }

        /// <summary>
        /// Determines if we're in a dismounting state
        /// </summary>
        public bool IsDismounting
        {
            get {
                string lStateName = mController.GetAnimatorStateName(mAnimatorLayerIndex);
                // Used by UpdateMotion to end the motion near the end of either dismount clip.
                return (lStateName == ANIM_NAME_DISMOUNT_BOTTOM ||
                        lStateName == ANIM_NAME_DISMOUNT_TOP);
            }
        }

    }
}
