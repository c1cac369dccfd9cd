/*
 * Holds the shared constants, animator parameter hashes and state-ID hash sets for a character
 * motion system. It also holds a controller that plays a mount-to-point animation, an abstract
 * motion-state base class and two concrete states. Each state gets its priority from
 * MotionSystemConfig and is wired up through Initialize. TestActivate and TestDeactivate report
 * whether it should run, and Activate and Deactivate toggle IsActive. While a state is active,
 * OnUpdate and the Modify hooks let it reshape the grounded flag, velocities and root-motion
 * rotation. The states check the current state on animator layer 0 against the hash arrays defined
 * here, so a renamed animator state needs its path string updated here too.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Hash values here are computed once, when the class is first initialized, through
    /// Animator.StringToHash. Per-frame SetFloat, SetBool and state checks then compare ints
    /// instead of hashing strings each time.
    /// </summary>
    public static class MotionSystemConfig
    {

        #region PRIORITIES
        //Based
        public const int STATE_PRIORITY_BASED = 0;

        //Airborne
        public const int STATE_PRIORITY_LADDER = 2;
        /// <summary>
        /// Each priority is handed to the BaseCharacterMotionState constructor. For example,
        /// BasedCharacterMotionState passes 0 and CrateCharacterMotionState passes 31.
        /// </summary>
        public const int STATE_PRIORITY_MOUNT_ANIM = 4;
        public const int STATE_PRIORITY_CROUCH = 5;
        public const int STATE_PRIORITY_FALL = 8;
        public const int STATE_PRIORITY_JUMP = 10;
        public const int STATE_PRIORITY_HANG = 20;

        //Mounted
        public const int STATE_PRIORITY_MOUNTED = 30;
        public const int STATE_PRIORITY_CRATE = 31;
        public const int STATE_PRIORITY_GRAPPLE = 39;
        public const int STATE_PRIORITY_ROPESWING = 40;
        /// <summary>
        /// Rope swing, zipline, rope pull and interact anims all use 40, so these four tie on
        /// priority.
        /// </summary>
        public const int STATE_PRIORITY_ZIPLINE = 40;
        public const int STATE_PRIORITY_ROPEPULL = 40;
        public const int STATE_PRIORITY_INTERACT_ANIM = 40;
        #endregion

        #region INPUT
        public const float INPUT_MOVEMENT_TURN_IN_PLACE_DELAY = 0f;
        public const string INPUT_MOVEMENT_X = "MovementX";
        /// <summary>
        /// The Y movement constant names the "MovementZ" input axis, so forward input is read under
        /// that axis name.
        /// </summary>
        public const string INPUT_MOVEMENT_Y = "MovementZ";
        public const string INPUT_RUN = "Run";
        #endregion
        #region CURVES

        /// <summary>
        /// Both names are read as animator float parameters by OnEnteredMountToPoint and passed to
        /// MatchTarget as its start and end normalized times. The current animation state therefore
        /// has to drive parameters with exactly these names.
        /// </summary>
        public const string CURVE_MATCH_START = "MatchTarget_Start";
        public const string CURVE_MATCH_END = "MatchTarget_End";
        #endregion
        #region MOUNT
        /// <summary>
        /// These are plain int codes. 0 to 13 are contiguous, while 200, 201 and 9000 sit apart, so
        /// a new type must pick a number not already used in this list.
        /// </summary>
        public const int MOUNT_TYPE_LADDER_BOTTOM = 0;
        public const int MOUNT_TYPE_LEVER = 1;
        public const int MOUNT_TYPE_CRATE = 2;
        public const int MOUNT_TYPE_PICKUP_LOW = 3;
        public const int MOUNT_TYPE_LIGHT_BRAZIER = 4;
        public const int MOUNT_TYPE_PRESS_BUTTON = 5;
        public const int MOUNT_TYPE_LADDER_TOP = 6;
        public const int MOUNT_TYPE_MINECART = 7;
        public const int MOUNT_TYPE_CAR_LEFT = 8;
        public const int MOUNT_TYPE_CAR_RIGHT = 9;
        public const int MOUNT_TYPE_DOOR = 10;

        public const int MOUNT_TYPE_PICKUP_MID = 11;
        public const int MOUNT_TYPE_PICKUP_HIGH = 12;
        public const int MOUNT_TYPE_RHINO = 13;
        public const int MOUNT_TYPE_SLEEPING = 200;
        public const int MOUNT_TYPE_FELL_ON_FLOOR = 201;
        public const int MOUNT_TYPE_MINECART_TIED = 9000;
        #endregion
        #region BASED
        /// <summary>
        /// Each value is the hash of an animator parameter name. The string must match the
        /// parameter in the animator controller exactly, or SetFloat and SetBool calls with the
        /// hash have nothing to act on.
        /// </summary>
        public static readonly int PARAM_INPUT_DIRECTION = Animator.StringToHash("DirectionDelta");
        public static readonly int PARAM_INPUT_DIRECTION_ABS = Animator.StringToHash("DirectionDeltaABS");
        public static readonly int PARAM_INPUT_TURN_ANGLE = Animator.StringToHash("TurnAngle");
        public static readonly int PARAM_INPUT_MAGNITUDE = Animator.StringToHash("InputPower");
        public static readonly int PARAM_INPUT_RUN = Animator.StringToHash("Running");
        public static readonly int PARAM_INPUT_TURN_IN_PLACE = Animator.StringToHash("TurnInPlace");
        public static readonly int PARAM_INPUT_MOVEMENT = Animator.StringToHash("Movement");
        public static readonly int PARAM_INPUT_MAGNITUDE_X = Animator.StringToHash("DirectionX");
        public static readonly int PARAM_INPUT_MAGNITUDE_Y = Animator.StringToHash("DirectionY");
        public static readonly int PARAM_INPUT_DIRECTION_BLOCKED = Animator.StringToHash("InputDirectionBlocked");
        public static readonly int PARAM_INPUT_ACTIVATE = Animator.StringToHash("Activate");
        public static readonly int PARAM_INPUT_CANCEL = Animator.StringToHash("Cancel");

        public static readonly int PARAM_BASED_MOVE_TIME_NORMALIZED = Animator.StringToHash("BasedMoveAnimTimeNormalized");
        public static readonly int PARAM_IS_CROUCHING = Animator.StringToHash("Crouching");

        public static readonly int PARAM_IS_BASED = Animator.StringToHash("isBased");
        public static readonly int PARAM_FALL_SPEED = Animator.StringToHash("FallingSpeed");

        public static readonly int PARAM_JUMP_HIT_ANGLE = Animator.StringToHash("JumpHitAngle");
        public static readonly int PARAM_JUMP_HIT_HEIGHT = Animator.StringToHash("JumpHitHeight");
        public static readonly int PARAM_JUMP_DETECT_TYPE = Animator.StringToHash("JumpDetectType");

        /// <summary>
        /// State IDs hash the full path "Layer.SubStateMachine.State". Moving a state into another
        /// sub-state machine changes its hash even if the state keeps its name.
        /// </summary>
        public static readonly int[] STATE_IDS_BASED_MOVEMENT = {
            Animator.StringToHash("Base Layer.BasedSM.Walking"),
            Animator.StringToHash("Base Layer.BasedSM.Running"),
        };
        public static readonly int[] STATE_IDS_CROUCH_MOVEMENT = {
            Animator.StringToHash("Base Layer.BasedSM.CrouchWalking"),
        };
        public static readonly int[] STATE_IDS_BASED_IDLE = {
            Animator.StringToHash("Base Layer.BasedSM.Idle"),
            Animator.StringToHash("Base Layer.BasedSM.IdleSM.Idle"),
            Animator.StringToHash("Base Layer.BasedSM.IdleSM.IdleGestures"),
            Animator.StringToHash("Base Layer.BasedSM.IdleSM.SpecialIdles"),
        };
        /// <summary>
        /// CrouchWalking is listed here and in STATE_IDS_CROUCH_MOVEMENT, so that state satisfies
        /// checks against either set.
        /// </summary>
        public static readonly int[] STATE_IDS_CROUCH = {
            Animator.StringToHash("Base Layer.BasedSM.CrouchIdle"),
            Animator.StringToHash("Base Layer.BasedSM.TurnInPlaceToCrouchWalk.Crouch_Start_90L"),
            Animator.StringToHash("Base Layer.BasedSM.TurnInPlaceToCrouchWalk.Crouch_Start_0"),
            Animator.StringToHash("Base Layer.BasedSM.TurnInPlaceToCrouchWalk.Crouch_Start_90R"),
            Animator.StringToHash("Base Layer.BasedSM.CrouchWalking"),
        };
        #endregion
        #region AIRBORNE
        public const float CROUCH_COLLIDER_HEIGHT_FRACTION = 0.65f;
        public const float CROUCH_EXIT_OVERHEAD_DISTANCE = 1f;
        public static readonly int[] STATE_IDS_FALL = {
            Animator.StringToHash("Base Layer.NonBasedSM.Falling"),
        };
        public static readonly int[] STATE_IDS_PRE_START_JUMP = {
            Animator.StringToHash("Base Layer.NonBasedSM.StartJumpLDelay"),
            Animator.StringToHash("Base Layer.NonBasedSM.StartJumpRDelay"),
        };
        public static readonly int[] STATE_IDS_START_JUMP = {
            Animator.StringToHash("Base Layer.NonBasedSM.StartJumpL"),
            Animator.StringToHash("Base Layer.NonBasedSM.StartJumpR"),
        };
        public static readonly int[] STATE_IDS_IDLE_JUMP = {
            Animator.StringToHash("Base Layer.NonBasedSM.IdleJump"),
        };
        public static readonly int[] STATE_IDS_LAND_JUMP = {
            Animator.StringToHash("Base Layer.BasedSM.LandFromFall"),
            Animator.StringToHash("Base Layer.BasedSM.LandFromJumpAirR"),
            Animator.StringToHash("Base Layer.BasedSM.LandFromJumpAirL"),
        };
        public const float JUMP_BASED_DELAY = 0.2f;

        #region HANG
        public static readonly Vector3 HANG_POSITION_OFFSET = new Vector3(0, -2, -0.5f);
        public static readonly Vector3 HANG_POSITION_OFFSET_FORCE_CLIMB = new Vector3(0, -0.35f, -0.9f);
        public static readonly int PARAM_HANG_ATTACH = Animator.StringToHash("AttachHang");
        public static readonly int PARAM_HANG_ATTACH_AIR = Animator.StringToHash("HangMountTransition");
        public static readonly int PARAM_HANG_LEFT_DISTANCE = Animator.StringToHash("HangDistanceToLeftEnd");
        public static readonly int PARAM_HANG_RIGHT_DISTANCE = Animator.StringToHash("HangDistanceToRightEnd");
        public static readonly int PARAM_HANG_HAS_WALL = Animator.StringToHash("HangHasWall");
        public static readonly int PARAM_HANG_MOUNT_TYPE = Animator.StringToHash("HangMountType");
        public static readonly int PARAM_HANG_ANGLE = Animator.StringToHash("HangAngle");
        /// <summary>
        /// HangHitStraightForceClimb also appears in STATE_IDS_HANG_CLIMB_UP, and HangClimbUp
        /// appears in both STATE_IDS_HANG_DETACH and STATE_IDS_HANG_CLIMB_UP. One current state can
        /// therefore match several of these sets at once.
        /// </summary>
        public static readonly int[] STATE_IDS_HANG_ATTACH = {
            Animator.StringToHash("Base Layer.HangSM.HangHitStraightForceClimb"),
            Animator.StringToHash("Base Layer.HangSM.HangHitStraightForceHangTop"),
            Animator.StringToHash("Base Layer.HangSM.HangHitStraightForceHangMiddle"),
            Animator.StringToHash("Base Layer.HangSM.HangClimbUpTo"),
        };
        public static readonly int[] STATE_IDS_HANG_DETACH = {
            Animator.StringToHash("Base Layer.HangSM.HangClimbUp"),
            Animator.StringToHash("Base Layer.HangSM.HangRelease"),
        };
        public static readonly int STATE_ID_HANG_IDLE = Animator.StringToHash("Base Layer.HangSM.HangIdle");
        public static readonly int STATE_ID_HANG_LEFT_SLOW = Animator.StringToHash("Base Layer.HangSM.HangLeftSlow");
        public static readonly int STATE_ID_HANG_LEFT_FAST = Animator.StringToHash("Base Layer.HangSM.HangLeftFast");
        public static readonly int STATE_ID_HANG_RIGHT_SLOW = Animator.StringToHash("Base Layer.HangSM.HangRightSlow");
        public static readonly int STATE_ID_HANG_RIGHT_FAST = Animator.StringToHash("Base Layer.HangSM.HangRightFast");
        /// <summary>
        /// Static readonly fields initialize in textual order. The single STATE_ID_HANG_* fields
        /// must stay declared above this array, or it would capture their default value 0.
        /// </summary>
        public static readonly int[] STATE_IDS_HANG_SHIMMY = {
            STATE_ID_HANG_LEFT_SLOW,
            STATE_ID_HANG_LEFT_FAST,
            STATE_ID_HANG_RIGHT_SLOW,
            STATE_ID_HANG_RIGHT_FAST,
        };
        public static readonly int[] STATE_IDS_HANG_CLIMB_UP = {
            Animator.StringToHash("Base Layer.HangSM.HangClimbUp"),
            Animator.StringToHash("Base Layer.HangSM.HangHitStraightForceClimb"),
        };
        public const float HANG_ATTACH_AIR_MATCH_TIME = 0.2f;
        public const float HANG_ATTACH_AIR_MATCH_TIME_FORCE_CLIMB = 0.1f;

        /// <summary>
        /// The bands share their edges, so 0.33 and 0.67 each bound two entries. The third argument
        /// runs 2, 1, 0 as the bands rise, whereas the angle table below runs 0, 1, 2.
        /// </summary>
        public static readonly FloatCategoryWrapper HANG_ATTACH_HEIGHT_RANGES = new FloatCategoryWrapper(
            new FloatCategory(0.0f, 0.33f, 2),
            new FloatCategory(0.33f, 0.67f, 1),
            new FloatCategory(0.67f, 1.0f, 0)
        );
        /// <summary>
        /// Only 30 to 150 is covered, in three 40-wide bands.
        /// </summary>
        public static readonly FloatCategoryWrapper HANG_ATTACH_ANGLE_RANGES = new FloatCategoryWrapper(
            new FloatCategory(30f, 70f, 0),
            new FloatCategory(70f, 110f, 1),
            new FloatCategory(110f, 150f, 2)
        );
        #endregion
        #region LADDER
        /// <summary>
        /// The bottom and top ladder offsets have opposite z signs, -0.5 and 0.5.
        /// </summary>
        public static readonly Vector3 LADDER_BOTTOM_MOUNT_OFFSET = new Vector3(0, 0, -0.5f);
        public static readonly Vector3 LADDER_TOP_MOUNT_OFFSET = new Vector3(0, 0, 0.5f);
        public static readonly int[] STATE_IDS_LADDER_DISMOUNT = {
            Animator.StringToHash("Base Layer.Ladders.DismountFloorSlowLD"),
            Animator.StringToHash("Base Layer.Ladders.DismountFloorSlowRD"),
            Animator.StringToHash("Base Layer.Ladders.LadderUpToPlatformRU"),
            Animator.StringToHash("Base Layer.Ladders.LadderUpToPlatformLU"),
        };
        #endregion
        #region MOUNT TO POINT
        /// <summary>
        /// These four parameters are written by MountToPointController.MountToPoint just before it
        /// raises the MountToPoint bool.
        /// </summary>
        public static readonly int PARAM_MOUNT_POSITION_ANGLE = Animator.StringToHash("MountPositionAngle");
        public static readonly int PARAM_MOUNT_ROTATION_ANGLE = Animator.StringToHash("MountRotationAngle");
        public static readonly int PARAM_MOUNT_POSITION_DISTANCE = Animator.StringToHash("MountDistance");
        public static readonly int PARAM_START_MOUNT_TO_POINT = Animator.StringToHash("MountToPoint");
        public static readonly int PARAM_START_MOUNT_TO_POINT_TYPE = Animator.StringToHash("MountPointType");
        /// <summary>
        /// MountToPointController treats entry into any state in this list as the start of the
        /// mount. A change to any state outside the list, once the mount animation has started,
        /// counts as its end.
        /// </summary>
        public static readonly int[] STATE_IDS_MOUNT_TO_POINT = {
            Animator.StringToHash("Base Layer.MountToPoint.360Mount.MOUNT_180_LF"),
            Animator.StringToHash("Base Layer.MountToPoint.360Mount.MOUNT_90L"),
            Animator.StringToHash("Base Layer.MountToPoint.360Mount.MOUNT_0_LF"),
            Animator.StringToHash("Base Layer.MountToPoint.360Mount.MOUNT_0_RF"),
            Animator.StringToHash("Base Layer.MountToPoint.360Mount.MOUNT_90R"),
            Animator.StringToHash("Base Layer.MountToPoint.360Mount.MOUNT_180_RF"),
            Animator.StringToHash("Base Layer.MountToPoint.360Mount.MOUNT_Close"),
        };
        #endregion
        #endregion
        #region MOUNTED
        #region ZIPLINE
        public static readonly int PARAM_IS_ON_ZIPLINE = Animator.StringToHash("IsOnZipline");
        public static readonly int PARAM_ATTACH_ZIPLINE = Animator.StringToHash("EnterZipline");
        public static readonly int[] STATE_IDS_ZIPLINE = {
            Animator.StringToHash("Base Layer.ZipLineSM.ZipLineStart"),
            Animator.StringToHash("Base Layer.ZipLineSM.ZipLining"),
        };
        #endregion
        #region GRAPPLE
        public static readonly int PARAM_THROW_GRAPPLE = Animator.StringToHash("StartThrow");
        public static readonly int PARAM_THROW_GRAPPLE_AIR = Animator.StringToHash("StartThrowAir");
        public static readonly int PARAM_THROW_GRAPPLE_MINECART = Animator.StringToHash("StartThrowMineCart");
        public static readonly int PARAM_THROW_TYPE = Animator.StringToHash("ThrowType");
        public static readonly int[] STATE_IDS_GRAPPLE_THROW_START = {
            Animator.StringToHash("Base Layer.GrappleHookSM.ThrowStart"),
            Animator.StringToHash("Base Layer.MineCartSM.MineCartFireGrapple")
        };
        /// <summary>
        /// This path is hashed without the "Base Layer." prefix, so it matches a state whose full
        /// path starts at ThrowGrappleAir rather than one under Base Layer.
        /// </summary>
        public static readonly int[] STATE_IDS_GRAPPLE_THROW_AIR = {
            Animator.StringToHash("ThrowGrappleAir.Throw"),
        };
        /// <summary>
        /// -1 marks no throw and keeps it apart from PULL, which uses 0.
        /// </summary>
        public const int THROW_TYPE_NONE = -1;
        public const int THROW_TYPE_PULL = 0;
        public const int THROW_TYPE_ROPESWING = 1;
        public const int THROW_TYPE_MISS = 2;
        public const int THROW_TYPE_FINISH_PULL = 3;
        #endregion
        #region ROPE
        public static readonly int[] STATE_IDS_ROPE_SWING = {
            Animator.StringToHash("Base Layer.SwingSM.StartSwing"),
            Animator.StringToHash("Base Layer.SwingSM.OnRope"),
            Animator.StringToHash("Base Layer.SwingSM.EndSwing"),
        };
        public static readonly int STATE_ID_ROPE_PULL = Animator.StringToHash("Base Layer.GrappleHookSM.Pull");
        #endregion
        #region CRATE
        public static readonly int PARAM_DRAGGING = Animator.StringToHash("Dragging");
        /// <summary>
        /// This is a single hash, not an array, even though its name is plural. IsInCrateState
        /// passes it to IsState alongside the STATE_IDS_PUSHING array.
        /// </summary>
        public static readonly int STATE_IDS_CRATE = Animator.StringToHash("Base Layer.CrateSM.MountCrate");
        public static readonly int[] STATE_IDS_PUSHING = {
            Animator.StringToHash("Base Layer.CrateSM.CrateBlend"),
            Animator.StringToHash("Base Layer.CrateSM.CrateBlendFB")
        };
        #endregion
        #region INTERACT ANIMS
        public static readonly int[] STATE_IDS_INTERACT_ANIMS = {
            Animator.StringToHash("Base Layer.PullLever.PullLever"),
            Animator.StringToHash("Base Layer.PressButton.PressButton"),
            Animator.StringToHash("Base Layer.PickUp.PickupLow"),
            Animator.StringToHash("Base Layer.PickUp.PickupMedium"),
            Animator.StringToHash("Base Layer.PickUp.PickupHigh"),
            Animator.StringToHash("Base Layer.OpenDoorSM.OpenDoor")
        };
        #endregion
        #region LEDGE
        public static readonly Vector3 LEDGE_POSITION_OFFSET = new Vector3(0, 0, 0.5f);
        public static readonly int PARAM_LEDGE_ATTACH = Animator.StringToHash("ClimbingSmallLedge");
        public static readonly int PARAM_LEDGE_TYPE = Animator.StringToHash("SmallLedgeType");
        public static readonly int[] STATE_IDS_LEDGES = {
            Animator.StringToHash("Base Layer.SmallLedge.SmallLedgeLow"),
            Animator.StringToHash("Base Layer.SmallLedge.SmallLedgeHigh"),
        };
        #endregion
        #endregion
    }

    /// <summary>
    /// Drives the character to an exact position and rotation through an animation. MountToPoint
    /// sets animator parameters and listens for state changes on the mount layer. Entering a
    /// STATE_IDS_MOUNT_TO_POINT state starts target matching. Leaving it, or any transition that
    /// begins while the animation runs, snaps the transform to the target and raises
    /// OnMountedToPointEvent.
    /// </summary>
    public class MountToPointController
    {
        /// <summary>
        /// This event is raised once at the end of each completed mount, after both flags are
        /// cleared and the transform has been snapped.
        /// </summary>
        public event ContextEventHandler<MountToPointController> OnMountedToPointEvent;

        private readonly AnimatorWrapper _animatorWrapper;
        private readonly Transform _animatorRootTransform;
        /// <summary>
        /// This layer index selects the layer wrapper whose events are subscribed; it is not
        /// validated here.
        /// </summary>
        private readonly int _mountLayer;

        private Vector3 _mountTargetPosition;
        private Quaternion _mountTargetRotation;
        /// <summary>
        /// _isMounting is true from the MountToPoint call until the mount ends.
        /// _isInMountingAnimation is true only from entry into a mount state until then, so it
        /// stays false while the animator is still transitioning in.
        /// </summary>
        private bool _isMounting, _isInMountingAnimation;

        /// <summary>
        /// A null wrapper or transform throws ArgumentNullException at construction rather than
        /// failing later inside an animator callback.
        /// </summary>
        public MountToPointController(AnimatorWrapper animatorWrapper, Transform animatorRootTransform, int mountLayer)
        {
            if (animatorWrapper == null)
            {
                throw new ArgumentNullException("animatorWrapper");
            }
            if (animatorRootTransform == null)
            {
                throw new ArgumentNullException("animatorRootTransform");
            }

            _animatorWrapper = animatorWrapper;
            _animatorRootTransform = animatorRootTransform;
            _mountLayer = mountLayer;
        }

        private Animator Animator { get { return _animatorWrapper.Animator; } }

        public bool IsMountingToPoint { get { return _isMounting; } }
        public bool IsInMountingAnimation { get { return _isInMountingAnimation; } }

        /// <summary>
        /// This is the entry point. It stores the target and subscribes to state changes, which
        /// stay hooked until OnExitededMountToPoint removes them. It then fills the mount
        /// parameters the animation blend reads.
        /// </summary>
        public void MountToPoint(Vector3 targetPosition, Quaternion targetRotation)
        {
            _isMounting = true;
            _isInMountingAnimation = false;

            _mountTargetPosition = targetPosition;
            _mountTargetRotation = targetRotation;

            _animatorWrapper.GetLayerWrapper(_mountLayer).OnAnimatorStateChangedEvent += HandleAnimatorStateChangedEvent;

            var offset = targetPosition - _animatorRootTransform.position;
            // The offset is flattened so a height difference changes neither the angle nor the
            // distance. For example, a target at (3, 1, 4) from a root at the origin gives (3, 0,
            // 4) and a distance of 5.
            offset.y = 0f;
            // GeoMath.SignedVectorAngle is called about world up with the target's facing and the
            // flattened direction to the target. This tells the animation which side of the
            // target's facing the character stands on.
            Animator.SetFloat(MotionSystemConfig.PARAM_MOUNT_POSITION_ANGLE, GeoMath.SignedVectorAngle(targetRotation * Vector3.forward, offset, Vector3.up));
            // This angle is between the character's current facing and the facing it must end
            // with.
            Animator.SetFloat(MotionSystemConfig.PARAM_MOUNT_ROTATION_ANGLE, GeoMath.SignedVectorAngle(_animatorRootTransform.forward, targetRotation * Vector3.forward, Vector3.up));
            Animator.SetFloat(MotionSystemConfig.PARAM_MOUNT_POSITION_DISTANCE, offset.magnitude);
            // This bool stays true until OnEnteredMountToPoint clears it on entry into a mount
            // state.
            Animator.SetBool(MotionSystemConfig.PARAM_START_MOUNT_TO_POINT, true);
        }

        public void OnUpdate()
        {
        }

        /// <summary>
        /// The transition handler is subscribed only here, so transitions that occur before a mount
        /// state is reached do not end the mount.
        /// </summary>
        private void OnEnteredMountToPoint()
        {
            _animatorWrapper.GetLayerWrapper(_mountLayer).OnAnimatorEnteredTransitionEvent += HandleTransitionEnteredEvent;


            Animator.SetBool(MotionSystemConfig.PARAM_START_MOUNT_TO_POINT, false);

            _isInMountingAnimation = true;

            // The match in progress is interrupted first so the new match for the mount target
            // replaces it.
            if (Animator.isMatchingTarget)
            {
                Animator.InterruptMatchTarget();
            }
            // The weight mask gives full weight to position and rotation, matched on the root. The
            // start and end times come from curve-driven floats read at the moment of entry.
            Animator.MatchTarget(_mountTargetPosition, _mountTargetRotation, AvatarTarget.Root, new MatchTargetWeightMask(Vector3.one, 1), Animator.GetFloat(MotionSystemConfig.CURVE_MATCH_START), Animator.GetFloat(MotionSystemConfig.CURVE_MATCH_END));
        }
        /// <summary>
        /// The flags are cleared before the event is raised, so listeners see IsMountingToPoint
        /// false. The final pose is forced onto the Animator's own transform, so any error left by
        /// interrupted or partial matching is removed.
        /// </summary>
        private void OnExitededMountToPoint()
        {
            _isMounting = false;
            _isInMountingAnimation = false;

            if (Animator.isMatchingTarget)
            {
                Animator.InterruptMatchTarget();
            }

            // Offsets were measured from _animatorRootTransform, but this snap writes to the
            // Animator's transform.
            Animator.transform.position = _mountTargetPosition;
            Animator.transform.rotation = _mountTargetRotation;

            // Both handlers are removed here, so nothing fires for this controller until the next
            // MountToPoint call.
            _animatorWrapper.GetLayerWrapper(_mountLayer).OnAnimatorEnteredTransitionEvent -= HandleTransitionEnteredEvent;
            _animatorWrapper.GetLayerWrapper(_mountLayer).OnAnimatorStateChangedEvent -= HandleAnimatorStateChangedEvent;

            EventHelper.RaiseEvent(this, OnMountedToPointEvent);
        }

        /// <summary>
        /// Entering any mount state starts matching. Any other state change ends the mount only
        /// once the mount animation has begun, so changes that occur while still heading into the
        /// mount are ignored.
        /// </summary>
        private void HandleAnimatorStateChangedEvent(object sender, AnimatorStateChangedEventArgs e)
        {
            if (e.CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_MOUNT_TO_POINT))
            {
                OnEnteredMountToPoint();
            }
            else if (_isInMountingAnimation)
            {
                OnExitededMountToPoint();
            }
        }
        /// <summary>
        /// The mount ends as soon as the layer reports entering a transition, not when the next
        /// state is reached.
        /// </summary>
        private void HandleTransitionEnteredEvent(object sender, AnimatorTransitionEventArgs e)
        {
            if (_isInMountingAnimation)
            {
                OnExitededMountToPoint();
            }
        }
    }
    /// <summary>
    /// The priority is fixed at construction. MotionSystem stays null until Initialize, so
    /// Animator, AnimatorLayerWrapper and CurrentStateInfo throw NullReferenceException if read
    /// before then.
    /// </summary>
    public abstract class BaseCharacterMotionState : ICharacterMotionState, Dravotec.Common.PriorityStateMachine.IPriorityState
    {
        public BaseCharacterMotionState(int priority)
        {
            Priority = priority;
        }

        /// <summary>
        /// The default is true; subclasses override this to opt out.
        /// </summary>
        public virtual bool UseCollisionDetecton
        {
            get { return true; }
        }

        public bool IsActive { get; private set; }
        public int Priority { get; private set; }

        protected ICharacterMotionSystem MotionSystem { get; private set; }

        protected Animator Animator { get { return MotionSystem.AnimatorWrapper.Animator; } }
        /// <summary>
        /// Every state reads layer 0 only, so states on other layers are invisible to the IsState
        /// checks in subclasses.
        /// </summary>
        protected AnimatorLayerWrapper AnimatorLayerWrapper { get { return MotionSystem.AnimatorWrapper.GetLayerWrapper(0); } }
        protected AnimatorStateInfo CurrentStateInfo { get { return AnimatorLayerWrapper.CurrentStateInfo; } }

        /// <summary>
        /// A null motion system throws ArgumentNullException. Overrides should call this base
        /// method so MotionSystem gets set.
        /// </summary>
        public virtual void Initialize(ICharacterMotionSystem motionSystem)
        {
            if (motionSystem == null)
            {
                throw new ArgumentNullException("motionSystem");
            }

            MotionSystem = motionSystem;
        }

        public virtual void Activate()
        {
            IsActive = true;
        }
        public virtual void Deactivate()
        {
            IsActive = false;
        }

        public abstract void OnUpdate();
        /// <summary>
        /// Each Modify hook returns its input unchanged by default, so a subclass overrides only
        /// what it reshapes.
        /// </summary>
        public virtual bool ModifyIsGrounded(bool grounded)
        {
            return grounded;
        }
        public virtual Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
        {
            return velocity;
        }
        public virtual Vector3 ModifyRootMotionVelocity(Vector3 velocity)
        {
            return velocity;
        }
        public virtual Quaternion ModifyRootMotionRotation(Quaternion rotation)
        {
            return rotation;
        }

        public abstract bool TestActivate();
        public abstract bool TestDeactivate();
    }
    /// <summary>
    /// This state always reports itself able to activate and never asks to deactivate, at the
    /// lowest priority, 0.
    /// </summary>
    public class BasedCharacterMotionState : BaseCharacterMotionState
    {
        public BasedCharacterMotionState()
            : base(MotionSystemConfig.STATE_PRIORITY_BASED)
        {

        }

        public bool IsInIdleState { get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_BASED_IDLE); } }
        public bool IsInBasedMovementState { get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_BASED_MOVEMENT); } }
        public bool IsInCrouchMovementState { get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_CROUCH_MOVEMENT); } }

        public bool IsCrouching { get { return Animator.GetBool(MotionSystemConfig.PARAM_IS_CROUCHING); } }

        public override bool TestActivate()
        {
            return true;
        }

        public override bool TestDeactivate()
        {
            return false;
        }

        public override void Activate()
        {
            base.Activate();
        }
        public override void Deactivate()
        {
            base.Deactivate();
            // Both bools are cleared so a pending jump or crouch does not stay latched in the
            // animator after this state stops.
            Animator.SetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE, false);
            Animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, false);
        }
        public override void OnUpdate()
        {
            if(this.IsInBasedMovementState || this.IsInCrouchMovementState)
            {
                // normalizedTime counts whole loops, and Mathf.Repeat keeps only the fraction. For
                // example, 2.3 becomes 0.3, giving the animator the phase within the current
                // cycle.
                Animator.SetFloat(MotionSystemConfig.PARAM_BASED_MOVE_TIME_NORMALIZED, Mathf.Repeat(AnimatorLayerWrapper.CurrentStateInfo.normalizedTime, 1f));
            }
            if (IsActive)
            {
                // While all three conditions hold, Activate is rewritten every frame, true only on
                // the frame Jump goes down. When a condition fails, the bool keeps its last value.
                if (MotionSystem.IsGrounded && MotionSystem.AcceptsInput && MotionSystem.JumpEnabled)
                {
                    var jump = InputCacher.GetButtonDown("Jump", false);
                    Animator.SetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE, jump);
                }

                if (MotionSystem.AcceptsInput && InputCacher.GetButtonDown("ToggleCrouch", false))
                {
                    // The crouch state lives in the animator bool itself, flipped on each press
                    // and read back through IsCrouching.
                    Animator.SetBool(MotionSystemConfig.PARAM_IS_CROUCHING, !Animator.GetBool(MotionSystemConfig.PARAM_IS_CROUCHING));
                }
            }
        }

        public override Vector3 ModifyRootMotionVelocity(Vector3 velocity)
        {
            // When airborne, no root-motion velocity is passed on. When grounded, it passes only
            // if the input controller uses root motion.
            if (!MotionSystem.IsGrounded)
            {
                return Vector3.zero;
            }
            return MotionSystem.CharacterInputController.UseRootMotion ? base.ModifyRootMotionVelocity(velocity) : Vector3.zero;
        }
        public override Quaternion ModifyRootMotionRotation(Quaternion rotation)
        {
            // Rotation follows the same rule as velocity, with identity standing for no rotation.
            if (!MotionSystem.IsGrounded)
            {
                return Quaternion.identity;
            }
            return MotionSystem.CharacterInputController.UseRootMotion ? base.ModifyRootMotionRotation(rotation) : Quaternion.identity;
        }
    }

    /// <summary>
    /// Runs while the character holds a crate. It needs a MountedCharacterMotionState and a
    /// pushable controller, and a null for either throws ArgumentNullException.
    /// </summary>
    public class CrateCharacterMotionState : BaseCharacterMotionState
    {
        private readonly MountedCharacterMotionState _mountedState;
        private readonly Dravotec.Common.Pushables.IPushableController _pushableController;

        public CrateCharacterMotionState(MountedCharacterMotionState mountedState, Dravotec.Common.Pushables.IPushableController pushableController)
            : base(MotionSystemConfig.STATE_PRIORITY_CRATE)
        {
            if (mountedState == null)
            {
                throw new ArgumentNullException("mountedState");
            }
            if (pushableController == null)
            {
                throw new ArgumentNullException("pushableController");
            }

            _mountedState = mountedState;
            _pushableController = pushableController;
        }

        /// <summary>
        /// The MountCrate state and both pushing blend states all count as crate states.
        /// </summary>
        public bool IsInCrateState { get { return this.IsInPushingState || CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_CRATE); } }
        public bool IsInPushingState { get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_PUSHING); } }

        public override bool TestActivate()
        {
            // Activation needs the crate animation, a mounted pushable and the mounted state
            // reporting Mounted. Deactivation below ignores MountState, so only the animation or
            // the pushable's mount ends it.
            return IsInCrateState && _pushableController.IsMounted && _mountedState.MountState == MountedCharacterMotionState.EMountState.Mounted;
        }

        public override bool TestDeactivate()
        {
            return !(IsInCrateState && _pushableController.IsMounted);
        }

        public override void Activate()
        {
            base.Activate();
            // Dragging mirrors whether this state is active and is cleared again in Deactivate.
            Animator.SetBool(MotionSystemConfig.PARAM_DRAGGING, true);
        }
        public override void Deactivate()
        {
            base.Deactivate();
            Animator.SetBool(MotionSystemConfig.PARAM_DRAGGING, false);
        }

        public override void OnUpdate()
        {
            if (IsActive)
            {
                // A dismount is accepted only in the pushing blends, not during MountCrate.
                // Dragging is cleared at once instead of waiting for Deactivate.
                if (IsInPushingState && InputCacher.GetButtonDown("PushableDismount", false))
                {
                    _pushableController.Dismount();
                    Animator.SetBool(MotionSystemConfig.PARAM_DRAGGING, false);
                }
            }
        }
        /// <summary>
        /// Velocity from outside root motion is always discarded while this state applies.
        /// </summary>
        public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
        {
            return Vector3.zero;
        }
        public override Vector3 ModifyRootMotionVelocity(Vector3 velocity)
        {
            // While pushing and mounted, root-motion velocity is handed to the pushable's Push,
            // and the character gets none of it. In MountCrate, velocity passes through unchanged.
            if (IsInPushingState && _pushableController.IsMounted)
            {
                _pushableController.Pushable.Push(velocity);
                return Vector3.zero;
            }
            return velocity;
        }
        /// <summary>
        /// Root-motion rotation is discarded in every crate state.
        /// </summary>
        public override Quaternion ModifyRootMotionRotation(Quaternion rotation)
        {
            return Quaternion.identity;
        }
    }
}
