using UnityEngine;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
	public class JumpCharacterMotionState : BaseCharacterMotionState
	{
		private const float PREDICTION_TIME_STEP = 0.0333f;
		private const int PREDICTION_MAX_STEPS = 100;

		/// <summary>
		/// The jump velocity applied for the motion state.
		/// </summary>
		private readonly Vector3 _jumpVelocity;

		/// <summary>
		/// The layer id of the hang objects.
		/// </summary>
		private readonly int _hangsLayerId;

		/// <summary>
		/// The height category for the potential jump prediction
		/// </summary>
		private int _predictionHeightCategory;

		/// <summary>
		/// The angle category for the potential jump prediction.
		/// </summary>
		private int _predictionAngleCategory;

		/// <summary>
		/// Flag for whether the jump started.
		/// </summary>
		private bool _jumpStarted;

		/// <summary>
		/// 0 = Fell off, 1 = Hanged onto edge
		/// </summary>
		private int _jumpDetectType;

		private float _jumpStartTime = float.MinValue;

		public JumpCharacterMotionState(Vector3 jumpVelocity, int hangsLayerId)
			: base(
				10
			)
		{
			_jumpVelocity = jumpVelocity;
			_hangsLayerId = hangsLayerId;
		}

		private bool IsInPreStartJumpState
		{
			get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_PRE_START_JUMP); }
		}

		private bool IsInStartJumpState
		{
			get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_START_JUMP); }
		}

		private bool IsInJumpIdleState
		{
			get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_IDLE_JUMP); }
		}

		private bool IsInLandJumpState
		{
			get
			{
				return
					CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_LAND_JUMP)
					|| CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_BASED_IDLE);
			}
		}

		public override bool TestActivate()
		{
			return IsInStartJumpState || IsInJumpIdleState || IsInPreStartJumpState;
		}

		public override bool TestDeactivate()
		{
			return IsInLandJumpState;
		}

		public override void Activate()
		{
			base.Activate();
			// These handlers are added on Activate and removed on Deactivate, so jump start
			// detection runs only while this state is active.
			AnimatorLayerWrapper.OnAnimatorEnteredTransitionEvent += HandleTransitionEnteredEvent;
			AnimatorLayerWrapper.OnAnimatorStateChangedEvent += HandleStateChangedEvent;
		}

		public override void Deactivate()
		{
			base.Deactivate();
			// Cleared so the next activation can start a new jump.
			_jumpStarted = false;
			AnimatorLayerWrapper.OnAnimatorEnteredTransitionEvent -= HandleTransitionEnteredEvent;
			AnimatorLayerWrapper.OnAnimatorStateChangedEvent -= HandleStateChangedEvent;
		}

		public override void OnUpdate()
		{}

		private void StartJump()
		{
			if (_jumpStarted)
			{ //Should never be called again
				return;
			}
			// Runs once per jump: both the transition handler and the state-change handler can
			// call this for the same jump, and the flag set at the end makes the second call
			// return early.
			JumpPrediction.PredictJumpHit(
				MotionSystem.CharacterControllerTransform.position, MotionSystem.CharacterControllerTransform.TransformDirection(_jumpVelocity), MotionSystem.Gravity,
				PREDICTION_TIME_STEP, PREDICTION_MAX_STEPS, OnPredictionCheckCollision
			);
			// These parameters are set before the velocity, so the animator can pick a landing or
			// hang clip from the result of this same prediction.
			Animator.SetInteger(MotionSystemConfig.PARAM_JUMP_HIT_HEIGHT, _predictionHeightCategory);
			Animator.SetInteger(MotionSystemConfig.PARAM_JUMP_HIT_ANGLE, _predictionAngleCategory);
			Animator.SetInteger(MotionSystemConfig.PARAM_JUMP_DETECT_TYPE, _jumpDetectType);
			// The jump velocity is given in character-local space and turned to world space here,
			// so a jump always goes along the character's facing.
			MotionSystem.SetVelocity(MotionSystem.CharacterControllerTransform.TransformDirection(_jumpVelocity));
			_jumpStarted = true;
			_jumpStartTime = Time.time;
		}

		public override bool ModifyIsGrounded(bool grounded)
		{
			// Forces airborne for 0.2 s after take-off, so the ground contact at the start of the
			// jump does not end it straight away.
			if (Time.time < (_jumpStartTime + 0.2f))
			{
				return false;
			}
			// Before the launch velocity is applied, the character is also kept ungrounded while
			// in the pre-start or start animation.
			if (IsInPreStartJumpState || (!_jumpStarted && IsInStartJumpState))
			{ //Fix some weird bug where the player starts falling while in start jump animation
				return false;
			}
			return base.ModifyIsGrounded(grounded);
		}

		public override Vector3 ModifyRootMotionVelocity(Vector3 velocity)
		{
			// Root motion is kept only while idle in the air or before launch. In every other jump
			// state, physics velocity alone moves the character.
			if (IsInJumpIdleState || IsInPreStartJumpState)
			{
				return velocity;
			}
			return Vector3.zero;
		}

		public override Quaternion ModifyRootMotionRotation(Quaternion rotation)
		{
			if (IsInJumpIdleState || IsInPreStartJumpState)
			{
				return rotation;
			}
			return Quaternion.identity;
		}

		public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
		{
			// While idle in the air, this returns zero instead of the base result.
			if (IsInJumpIdleState)
			{
				return Vector3.zero;
			}
			return base.ModifyNonRootMotionVelocity(velocity);
		}

		/// <summary>
		/// Prediction callback for one step of the arc: returning true stops the prediction. It
		/// writes the hang categories and _jumpDetectType as side effects, which StartJump then
		/// reads once prediction returns.
		/// </summary>
		private bool OnPredictionCheckCollision(Vector3 start, Vector3 end, Vector3 velocity)
		{
			RaycastHit hangCastInfo, collisionCastInfo;
			float cRadius = MotionSystem.CharacterController.radius;
			// Builds the end points of the CharacterController capsule at the predicted position.
			// Each point is inset by one radius, as the capsule cast expects.
			Vector3 cBottom = (start
				+ MotionSystem.CharacterController.center
				+ Vector3.up * -MotionSystem.CharacterController.height * 0.5f)
				+ Vector3.up * cRadius;
			Vector3 cTop = (cBottom + Vector3.up * MotionSystem.CharacterController.height)
							- Vector3.up * cRadius * 2;
			Vector3 sweepDirection = end - start;
			float sweepDistance = Vector3.Distance(start, end);

			bool hangCast = Physics.CapsuleCast(
				cBottom, cTop, cRadius, sweepDirection, out hangCastInfo, sweepDistance,
				1 << _hangsLayerId, QueryTriggerInteraction.Collide
			);
			bool collisionCast = Physics.CapsuleCast(
				cBottom, cTop, cRadius, sweepDirection, out collisionCastInfo, sweepDistance,
				(int) MotionSystem.CollisionLayers, QueryTriggerInteraction.Ignore
			);

			// A hang wins only when it is the nearer hit, or when nothing solid is hit, so a ledge
			// behind a wall never counts. If both casts report the same distance, the solid hit
			// wins.
			if ((hangCast && !collisionCast) ||
				((hangCast && collisionCast) && hangCastInfo.distance < collisionCastInfo.distance))
			{
				IHangable hangable = hangCastInfo.collider.GetComponent<IHangable>();
				if (hangable != null)
				{
					// Estimates where along this step the hang was touched. For example, a 2 m
					// step hit at 0.5 m gives t = 0.25, a quarter of the way from start to end.
					Vector3 hangPosition = Vector3.Lerp(
						start, end, hangCastInfo.distance / Vector3.Distance(start, end));
					float heightDelta;
					bool canHang = HangCharacterMotionState.ValidateHang(
						hangable, hangPosition, MotionSystem.CharacterController.height,
						velocity, out _predictionHeightCategory,
						out _predictionAngleCategory, out heightDelta, true, true
					);
					if (canHang)
					{
						_jumpDetectType = 1;
						return true;
					}
				}
			}

			// Reached when there is no valid hang. The type is reset so a stale hang result from
			// an earlier step cannot leak into the animator.
			_jumpDetectType = 0;
			if (collisionCast)
			{
				return true;
			}

			return false;
		}

		private void HandleTransitionEnteredEvent(object sender, AnimatorTransitionEventArgs e)
		{
			if (IsInStartJumpState)
			{
				StartJump();
			}
		}

		private void HandleStateChangedEvent(object sender, AnimatorStateChangedEventArgs e)
		{
			if (e.CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_START_JUMP))
			{
				StartJump();
			}
		}
	}

	public class LadderCharacterMotionState : BaseCharacterMotionState
	{
		/// <summary>
		/// The mount character motion state
		/// </summary>
		private readonly MountCharacterMotionState _mountState;

		/// <summary>
		/// The animation controller for ladder animations.
		/// </summary>
		private AnimationControllerBehaviour_Ladder _ladderAnimController;

		/// <summary>
		/// Whether the player is mounted from the top of the ladder; <c>False</c> otherwise.
		/// </summary>
		private bool _mountFromTop;

		/// <summary>
		/// Whether the player is on the ladder.
		/// </summary>
		private bool _isOnLadder;

		/// <summary>
		/// Constructor.
		/// </summary>
		public LadderCharacterMotionState(MountCharacterMotionState mountState)
			: base(2)
		{
			if (mountState == null)
			{
				throw new System.ArgumentNullException("mountState");
			}
			_mountState = mountState;
		}

		/// <summary>
		/// Called when player dismounts the ladder.
		/// </summary>
		public event ContextEventHandler<LadderCharacterMotionState> OnDismountedEvent;

		/// <summary>
		/// Whether the player is mounted from the top of the ladder; <c>False</c> otherwise.
		/// </summary>
		public bool MountFromTop
		{
			get { return _mountFromTop; }
		}

		/// <summary>
		/// Uses collision detection.
		/// We always return false because once the player is mounting ladder, we use ladder for collision detection.
		/// </summary>
		public override bool UseCollisionDetecton
		{
			get { return false; }
		}

		public override void Initialize(ICharacterMotionSystem motionSystem)
		{
			base.Initialize(motionSystem);
			_ladderAnimController = motionSystem.AnimatorWrapper.Animator.GetBehaviour<AnimationControllerBehaviour_Ladder>();
		}

		public override bool TestActivate()
		{
			return _isOnLadder;
		}

		public override bool TestDeactivate()
		{
			return !_isOnLadder;
		}

		public override void Activate()
		{
			base.Activate();
		}

		public override void Deactivate()
		{
			base.Deactivate();
			EventHelper.RaiseEvent(this, OnDismountedEvent);
		}

		public override void OnUpdate()
		{
			if (IsActive)
			{}
		}

		/// <summary>
		/// Tells the player to mount the ladder from the top or bottom.
		/// </summary>
		/// <param name="ladder">The ladder</param>
		/// <param name="mountFromTop">Whether the player will be mounted from the top of the ladder; <c>False</c> otherwise.</param>
		public void MountLadder(ILadder ladder, bool mountFromTop)
		{
			if (ladder == null)
			{
				throw new System.ArgumentNullException("ladder");
			}

			// Uses the same mount type values that HandleFinishedMountingToPointEvent checks to
			// recognise a ladder mount: 6 for the top and 0 for the bottom.
			int mountType = mountFromTop ? 6 : 0;

			Vector3 position = mountFromTop
				? ladder.LadderTop + ladder.LadderForwardRotation * MotionSystemConfig.LADDER_TOP_MOUNT_OFFSET
				: ladder.LadderBottom + ladder.LadderForwardRotation * MotionSystemConfig.LADDER_BOTTOM_MOUNT_OFFSET;

			// A top mount faces the opposite way to the ladder's forward rotation, so the
			// character turns round to climb down.
			Quaternion rotation = mountFromTop
				? ladder.LadderForwardRotation * Quaternion.Euler(0, 180, 0)
				: ladder.LadderForwardRotation;

			// When the mount is refused, for example because an action is queued, no ladder state
			// or handler is changed.
			if (_mountState.TryMountToPoint(mountType, position, rotation))
			{
				_mountFromTop = mountFromTop;
				_ladderAnimController.MountLadder(ladder.Steps, _mountFromTop);
				// This handler removes itself once it runs, so it fires for only one mount.
				_mountState.OnFinishedMountingToPointEvent += HandleFinishedMountingToPointEvent;
			}
		}

		/// <summary>
		/// Modifies non-root-motion velocity.
		/// </summary>
		/// <param name="velocity">The velocity</param>
		public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
		{
			return Vector3.zero;
		}

		#region Event Handlers

		private void HandleFinishedMountingToPointEvent(int mountType)
		{
			_mountState.OnFinishedMountingToPointEvent -= HandleFinishedMountingToPointEvent;

			// The finish event is shared with other mount users, so only ladder mount types put
			// the character on the ladder.
			if (mountType == MotionSystemConfig.MOUNT_TYPE_LADDER_TOP || mountType == MotionSystemConfig.MOUNT_TYPE_LADDER_BOTTOM)
			{
				_isOnLadder = true;
				AnimatorLayerWrapper.OnAnimatorStateChangedEvent += HandleAnimatorStateChangedEvent;
			}
		}

		/// <summary>
		/// Handles when the animator state changes.
		/// </summary>
		private void HandleAnimatorStateChangedEvent(object sender, AnimatorStateChangedEventArgs e)
		{
			// Leaving the dismount animation is what takes the character off the ladder, which
			// then lets TestDeactivate succeed.
			if (e.PreviousStateInfo.IsState(MotionSystemConfig.STATE_IDS_LADDER_DISMOUNT))
			{
				AnimatorLayerWrapper.OnAnimatorStateChangedEvent -= HandleAnimatorStateChangedEvent;
				_isOnLadder = false;
			}
		}

		#endregion
	}

    public class MountCharacterMotionState : BaseCharacterMotionState
    {
        /// <summary>
        /// The type of mounting to a point; -1 if there is none.
        /// </summary>
        private int _mountType = -1;

        /// <summary>
        /// Constructor.
        /// </summary>
        public MountCharacterMotionState()
            : base(4)
        {}

        /// <summary>
        /// Called when the player starts mounting to a point.
        /// </summary>
        public event ContextEventHandler<int> OnBeginMountingToPointEvent;
        
        /// <summary>
        /// Called when the player finishes mounting to point animation.
        /// </summary>
        public event ContextEventHandler<int> OnFinishedMountingToPointEvent;

        public override bool UseCollisionDetecton
        {
            get { return false; }
        }

        /// <summary>
        /// Whether the character is currently mounting to a point.
        /// </summary>
        public bool IsInMountAnim
        {
            get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_MOUNT_TO_POINT); }
        }

        public override bool TestActivate()
        {
            return MotionSystem.MountToPointController.IsInMountingAnimation;
        }

        public override bool TestDeactivate()
        {
            // Stays active until the animator leaves the mount-to-point state. Deactivate then
            // raises the finish event that the ladder and mounted states wait for.
            return !IsInMountAnim;
        }

        public override void Activate()
        {
            base.Activate();
            EventHelper.RaiseEvent(_mountType, OnBeginMountingToPointEvent);
        }

        public override void Deactivate()
        {
            base.Deactivate();
            EventHelper.RaiseEvent(_mountType, OnFinishedMountingToPointEvent);
        }

        /// <summary>
        /// Attempts to mount the player to a point.
        /// </summary>
        /// <param name="mountType">The mount type</param>
        /// <param name="mountPosition">The position to mount to</param>
        /// <param name="mountRotation">The rotation to mount to</param>
        /// <returns>True if the player can mount to the point; false otherwise.</returns>
        public bool TryMountToPoint(int mountType, Vector3 mountPosition, Quaternion mountRotation)
        {
            // Refuses to mount while an action is queued. Callers depend on the false result to
            // skip their own setup.
            if (MotionSystem.HasQueuedAction)
            {
                return false;
            }

            MotionSystem.MountToPointController.MountToPoint(mountPosition, mountRotation);
            // The type is stored so Activate and Deactivate can report it to listeners of the
            // begin and finish events.
            _mountType = mountType;
            Animator.SetInteger(MotionSystemConfig.PARAM_START_MOUNT_TO_POINT_TYPE, _mountType);

            return true;
        }

        public override void OnUpdate()
        {
            if (IsActive)
            {}
        }

        public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
        {
            return Vector3.zero;
        }
    }

	public class MountedCharacterMotionState : BaseCharacterMotionState
	{
		/// <summary>
		/// The state of bot mount state(of this motion state)
		/// </summary>
		public enum EMountState
		{
			None = 0,
			Mounting, //Arbitrary device/obj moves player to mount point
			Mounted, //Player is mounted on device/obj
			Dismounting
		}

		#region Fields

		/// <summary>
		/// The motion state that attempts to mount the ai to point
		/// </summary>
		private readonly MountCharacterMotionState _mountState;

		/// <summary>
		/// The idle state(anim) in which the player will start from.
		/// </summary>
		private readonly string _idleStateName;

		/// <summary>
		/// The state of the mount motion state.
		/// </summary>
		private EMountState _state;

		/// <summary>
		/// The ai mount everything is interacting with.
		/// </summary>
		private IAIMount _aiMount;

		#endregion

		public MountedCharacterMotionState(MountCharacterMotionState mountState, string idleStateName)
			: base(
				30
			)
		{
			if (mountState == null)
			{
				throw new System.ArgumentNullException("mountState");
			}

			_mountState = mountState;
			_idleStateName = idleStateName;
		}

		#region Events

		/// <summary>
		/// Called when the player is fully mounted to ai mount.
		/// </summary>
		public event System.EventHandler<System.EventArgs> OnMountedEvent;

		/// <summary>
		/// Called when the player is fully dismounted from ai mount.
		/// </summary>
		public event System.EventHandler<System.EventArgs> OnDismountedEvent;

		#endregion

		#region Properties

		public override bool UseCollisionDetecton
		{
			get { return false; }
		}

		/// <summary>
		/// The state of the mount motion state.
		/// </summary>
		public EMountState MountState
		{
			get { return _state; }
		}

		/// <summary>
		/// The mount type.
		/// </summary>
		public int MountType
		{
			get { return _aiMount == null ? -1 : _aiMount.MountType; }
		}

		public bool IsInRopeSwingState
		{
			get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_ROPE_SWING); }
		}

		#endregion

		#region Overrides from BaseCharacterMotionState

		public override bool TestActivate()
		{
			// Active for any state other than None, which includes the Mounting, Mounted and
			// Dismounting phases.
			return _state != EMountState.None;
		}

		public override bool TestDeactivate()
		{
			return _state == EMountState.None;
		}

		public override void Activate()
		{
			base.Activate();
			MotionSystem.AnimatorWrapper.OnAnimationDoneEvent += HandleAnimationDoneEvent;
		}

		public override void Deactivate()
		{
			base.Deactivate();
			MotionSystem.AnimatorWrapper.OnAnimationDoneEvent -= HandleAnimationDoneEvent;
			Animator.SetBool(MotionSystemConfig.PARAM_INPUT_CANCEL, false);
		}

		public override void OnUpdate()
		{
			if (IsActive)
			{
				Animator.SetBool(
					MotionSystemConfig.PARAM_INPUT_CANCEL, _state == EMountState.Dismounting
				);
			}

			// Entering rope swing ends the mount without an animation-done event. This runs even
			// when the state is inactive.
			if (IsInRopeSwingState && _state != EMountState.None)
			{
				_state = EMountState.None;
				EventHelper.RaiseEvent(this, OnDismountedEvent, System.EventArgs.Empty);
			}
		}

		public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
		{
			return Vector3.zero;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Attempts to mount the ai mount.
		/// </summary>
		/// <param name="mount">The ai mount</param>
		/// <param name="instant">True to mount instantly; false to mount via player action(i.e. interact)</param>
		/// <returns>True if mount is possible; false otherwise.</returns>
		public bool TryMountAIMount(IAIMount mount, bool instant)
		{
			if (mount == null)
			{
				throw new System.ArgumentNullException("mount");
			}

			int mountType = mount.MountType;

			// An instant mount skips the walk to the enter point. It jumps straight to Mounted and
			// plays the matching animator state directly.
			if (instant)
			{
				_aiMount = mount;
				_state = EMountState.Mounted;

				switch (mountType)
				{
					case MotionSystemConfig.MOUNT_TYPE_SLEEPING: //Sleeping
						Animator.Play("Base Layer.Sleeping.Sleeping", 0);
						break;
					case MotionSystemConfig.MOUNT_TYPE_FELL_ON_FLOOR: //Fell From Height
						Animator.Play("Base Layer.FellOnGround.OnFloor", 0);
						break;
					case MotionSystemConfig.MOUNT_TYPE_CAR_LEFT: //Car Left
						Animator.Play("Base Layer.CarSM.CarLeft", 0);
						break;
					case MotionSystemConfig.MOUNT_TYPE_CAR_RIGHT: //Car Right
						Animator.Play("Base Layer.CarSM.CarRight", 0);
						break;
					case MotionSystemConfig.MOUNT_TYPE_MINECART: //Mine Cart
						Animator.Play("Base Layer.MineCartSM.Minecart", 0);
						break;
                    case MotionSystemConfig.MOUNT_TYPE_MINECART_TIED: //Mine Cart (Tied)
                        Animator.Play("Base Layer.MineCartSM.Minecart_Tied", 0);
                        break;
                    default:
						// Only the mount types listed above can be mounted instantly. Any other
						// type throws, after _aiMount and _state have already been set.
						throw new System.InvalidOperationException("Unsupported instant mount type " + mountType);
				}

				EventHelper.RaiseEvent(this, OnMountedEvent, System.EventArgs.Empty);
				return true;
			}

			Vector3 mountPosition = mount.EnterLocation.position;
			// Faces the character from the enter location toward the look-at location, keeping up
			// as world up.
			Quaternion mountRotation = Quaternion.LookRotation(
				mount.EnterLookAtLocation.position - mount.EnterLocation.position, Vector3.up
			);

			if (_mountState.TryMountToPoint(mountType, mountPosition, mountRotation))
			{
				_aiMount = mount;
				// State stays None until the walk to the point finishes. This handler then moves
				// it to Mounting, and the next animation-done event moves it to Mounted.
				_mountState.OnFinishedMountingToPointEvent += HandleFinishedMountingToPointEvent;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Dismounts the player from the ai mount.
		/// </summary>
		/// <param name="instant">True to dismout instantly via script; false to dismount via player action.</param>
		public void Dismount(bool instant)
		{
			// Has an effect only when fully Mounted. Calls made while mounting or already
			// dismounting are ignored.
			if (_state == EMountState.Mounted)
			{
				if (instant)
				{
					//Ropeswing has a special way to demount
					if (MountType != 2)
					{
						Animator.Play(_idleStateName, 0);
					}
					_state = EMountState.None;
					EventHelper.RaiseEvent(this, OnDismountedEvent, System.EventArgs.Empty);
					_aiMount = null;
				}
				else
				{
					// A dismount that is not instant only sets the flag here. OnUpdate passes it
					// to the cancel input, and the animation-done event finishes it.
					_state = EMountState.Dismounting;
				}
			}
		}

		#endregion

		#region Event Handlers

		private void HandleFinishedMountingToPointEvent(int mountType)
		{
			_mountState.OnFinishedMountingToPointEvent -= HandleFinishedMountingToPointEvent;
			_state = EMountState.Mounting;
		}

		private void HandleAnimationDoneEvent(object sender, System.EventArgs e)
		{
			// Events that arrive in the None or Mounted state are ignored.
			switch (_state)
			{
				case EMountState.Mounting:
					_state = EMountState.Mounted;
					EventHelper.RaiseEvent(this, OnMountedEvent, System.EventArgs.Empty);
					break;
				case EMountState.Dismounting:
					_state = EMountState.None;
					EventHelper.RaiseEvent(this, OnDismountedEvent, System.EventArgs.Empty);
					_aiMount = null;
					break;
			}
		}

		#endregion
	}

	public class RopePullCharacterMotionState : BaseCharacterMotionState
	{
		//The rope pulling controller
		private readonly IPullableController pullableController;

		//The pullable being pulled
		private IPullable pullable;

		public RopePullCharacterMotionState(IPullableController pullableController)
			: base( 40 )
		{
			this.pullableController = pullableController;
		}

		#region Properties

		public IPullable Pullable
		{
			get { return pullable; }
		}

		private bool IsInPullState
		{
			get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_ID_ROPE_PULL); }
		}

		#endregion

		#region Overrides

		public override bool TestActivate()
		{
			return pullableController.IsPulling;
		}

		public override bool TestDeactivate()
		{
			return !pullableController.IsPulling;
		}

		public override void Activate()
		{
			base.Activate();

			// A throw type of 0 selects the pull animation. Deactivate picks 3 when the pull
			// finished while in the pull state, and -1 otherwise.
			Animator.SetInteger(MotionSystemConfig.PARAM_THROW_TYPE, 0);
			// While the character is not in the pull animation state, IsBlockingPull reports the
			// pull as blocked.
			pullableController.AddPullBlocker(IsBlockingPull);

			pullable = pullableController.Pullable;
		}

		public override void Deactivate()
		{
			base.Deactivate();

			if (IsInPullState && pullable != null && pullable.IsCompleted)
			{
				Animator.SetInteger(MotionSystemConfig.PARAM_THROW_TYPE, 3);
			}
			else
			{
				Animator.SetInteger(
					MotionSystemConfig.PARAM_THROW_TYPE, -1
				);
			}

			pullableController.RemovePullBlocker(IsBlockingPull);
		}

		public override void OnUpdate()
		{
			if (IsActive && IsInPullState)
			{
				// Scrubs the pull animation to the pullable's progress instead of letting it play
				// over time, so the pose follows the rope.
				Animator.Play(
					MotionSystemConfig.STATE_ID_ROPE_PULL, 0, pullableController.Pullable.PullProgress
				);
			}
		}

		public bool IsBlockingPull()
		{
			return !IsInPullState;
		}

		//Do not modify root motion
		public override Vector3 ModifyRootMotionVelocity(Vector3 velocity)
		{
			return velocity;
		}

		public override Quaternion ModifyRootMotionRotation(Quaternion rotation)
		{
			return rotation;
		}

		#endregion
	}

	public class RopeSwingCharacterMotionState : BaseCharacterMotionState
	{
		/// <summary>
		/// The controller that handles the ropeswing logic
		/// </summary>
		private readonly Common.RopeSwing.IRopeSwingController _ropeSwingController;

		/// <summary>
		/// Constructor
		/// </summary>
		public RopeSwingCharacterMotionState(Common.RopeSwing.IRopeSwingController ropeSwingController)
			: base(40)
		{
			if (ropeSwingController == null)
			{
				throw new System.ArgumentNullException("ropeSwingController");
			}
			_ropeSwingController = ropeSwingController;
		}

		private bool IsInRopeSwingState
		{
			get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_ROPE_SWING); }
		}

		public override bool UseCollisionDetecton
		{
			// Collision detection is turned off only while attached to a tether point.
			get { return !_ropeSwingController.IsAttachedToTetherPoint; }
		}

		public override bool TestActivate()
		{
			return _ropeSwingController.IsAttachedToTetherPoint;
		}

		public override bool TestDeactivate()
		{
			return !_ropeSwingController.IsAttachedToTetherPoint;
		}

		public override void Activate()
		{
			base.Activate();
			Animator.SetInteger(MotionSystemConfig.PARAM_THROW_TYPE, 1);
		}

		public override void Deactivate()
		{
			base.Deactivate();
			Animator.SetInteger(MotionSystemConfig.PARAM_THROW_TYPE, -1);
			Animator.SetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE, false);
		}

		public override void OnUpdate()
		{
			if (IsActive)
			{
				// Sends throw type 1 until the swing animation is reached, then clears it to -1 so
				// the swing is not started again.
				if (!IsInRopeSwingState)
				{
					Animator.SetInteger(
						MotionSystemConfig.PARAM_THROW_TYPE, 1
					);
				}
				else
				{
					Animator.SetInteger(MotionSystemConfig.PARAM_THROW_TYPE, -1);
				}
				Animator.SetBool(
					MotionSystemConfig.PARAM_INPUT_ACTIVATE, !_ropeSwingController.IsAttachedToTetherPoint
				);
			}
			else if (IsInRopeSwingState)
			{
				Animator.SetBool(MotionSystemConfig.PARAM_INPUT_ACTIVATE, true);
			}
		}

		public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
		{
			return _ropeSwingController.IsAttachedToTetherPoint ? Vector3.zero : velocity;
		}

		public override Vector3 ModifyRootMotionVelocity(Vector3 velocity)
		{
			return _ropeSwingController.IsAttachedToTetherPoint ? Vector3.zero : velocity;
		}

		public override Quaternion ModifyRootMotionRotation(Quaternion rotation)
		{
			return _ropeSwingController.IsAttachedToTetherPoint ? Quaternion.identity : rotation;
		}
	}

	public class ZiplineCharacterMotionState : BaseCharacterMotionState
	{
		/// <summary>
		/// The controller that handles the zipline logic
		/// </summary>
		private readonly ZiplineBehaviour _ziplineBehaviour;

		/// <summary>
		/// Constructor
		/// </summary>
		public ZiplineCharacterMotionState(ZiplineBehaviour ziplineBehaviour)
			: base(40)
		{
			if (ziplineBehaviour == null)
			{
				throw new System.ArgumentNullException("ziplineBehaviour");
			}
			_ziplineBehaviour = ziplineBehaviour;
		}

		public bool IsInZiplineAnim
		{
			get { return CurrentStateInfo.IsState(MotionSystemConfig.STATE_IDS_ZIPLINE); }
		}

		public override bool TestActivate()
		{
			return _ziplineBehaviour.ZiplineController.IsOnZipline;
		}

		public override bool TestDeactivate()
		{
			return !_ziplineBehaviour.ZiplineController.IsOnZipline;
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
			Animator.SetBool(
				MotionSystemConfig.PARAM_IS_ON_ZIPLINE, _ziplineBehaviour.ZiplineController.IsOnZipline
			);
			// Asks to attach only while on the zipline and not yet in the zipline animation, so
			// the attach happens once.
			Animator.SetBool(
				MotionSystemConfig.PARAM_ATTACH_ZIPLINE, _ziplineBehaviour.ZiplineController.IsOnZipline && !IsInZiplineAnim
			);
		}

		public override Vector3 ModifyNonRootMotionVelocity(Vector3 velocity)
		{
			return _ziplineBehaviour.ZiplineController.IsOnZipline ? Vector3.zero : velocity;
		}

		public override Vector3 ModifyRootMotionVelocity(Vector3 velocity)
		{
			return Vector3.zero;
		}

		public override Quaternion ModifyRootMotionRotation(Quaternion rotation)
		{
			return Quaternion.identity;
		}
	}

	public class AVCheckpointBehaviour : TriggeredBehaviour, ICheckpoint<AVSavedCheckpointTO>
	{
		#region SerializeFields

		/// <summary>
		/// True if checkpoint is new new level checkpoint; false otherwise.
		/// </summary>
		[SerializeField]
		private bool _isNewLevelCheckpoint;

        /// <summary>
        /// If not null, will position all the players at this transform
        /// </summary>
        [SerializeField]
        private Transform _playerSpawnPoint;

		/// <summary>
		/// If true, player will spawn at checkpoint with torch equipped and lit.
		/// </summary>
		[SerializeField]
		private bool _startWithTorch;

		[SerializeField, Header("AI")] 
		private CheckpointAISpawn[] _aiSpawns;

        [Header("Commands")]
        [SerializeField]
        private CommandBehaviour[] _checkpointLoadCommands;

		#endregion

		#region Fields

		//Game state for this level
		private GameState _gameState;

		//The general game info
		private GameInfo _gameInfo;

		//The level unlocker for this level
		private LevelUnlocker _levelUnlocker;

		//The level loader for this level
		private ASyncLevelLoader _levelLoader;

		//The checkpoint manager for this level.
		private AVCheckpointManager _checkpointManager;

		//The trigger system for this level
		private TriggerSystem _triggerSystem;

		#endregion

		#region Events

		/// <summary>
		/// Called when the checkpoints is reached(triggered by gameplay).
		/// </summary>
		public event System.EventHandler<CheckpointEventArgs> OnCheckpointReached;

		#endregion

		#region Properties

		private Transform SpawnTransform
		{
			//if level designer didn't setup a spawn point, default to transform that this script is attached to
			get
			{
				// Falls back to this object's transform when no spawn point is assigned.
				return _playerSpawnPoint == null ? transform : _playerSpawnPoint;
			}
		}

		public string UniqueCheckpointName
		{
			get { return _uniqueCheckpointName; }
		}

		#endregion

		protected override void Awake()
		{
			base.Awake();

			for (int i = 0; i < _aiSpawns.Length; ++i)
			{
				_aiSpawns[i].Validate();
			}
		}

		private void Start()
		{
			// References are filled in only when gameplay starts. Load and OnGameTriggerEnter
			// expect this to have already happened.
			GameBehaviour.SubscribeGameplayStartedEvent(g =>
			{
				_gameState = g;
				_gameInfo = g.GameInfo;
				_checkpointManager = g.GameBehaviour.CheckpointManager;
				_levelUnlocker = g.GameBehaviour.LevelUnlocker;
				_levelLoader = g.GameBehaviour.levelLoader;

				_checkpointManager.AddCheckpoint(this);

				_triggerSystem = g.TriggerSystem;
			});
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			// This can be null if the object is destroyed before gameplay started, because
			// registration happens in the gameplay-started callback.
			if (_checkpointManager != null)
			{
				_checkpointManager.RemoveCheckpoint(this);
			}
		}

		public void Save(AVSavedCheckpointTO saveGameData)
		{
			saveGameData.restorePlayerPositions = _savePlayerPositions;
			saveGameData.uniqueCheckpointName = UniqueCheckpointName;
			saveGameData.isNewLevelCheckpoint = _isNewLevelCheckpoint;
			// Position and rotation are written only when player positions are saved. The other
			// fields always get a value.
			if (_savePlayerPositions)
			{
				Transform spawnTransform = SpawnTransform;
				Vector3 spawnPos = spawnTransform.position;
				Vector3 spawnRot = spawnTransform.eulerAngles;

				saveGameData.playerSpawnPos_x = spawnPos.x;
				saveGameData.playerSpawnPos_y = spawnPos.y;
				saveGameData.playerSpawnPos_z = spawnPos.z;

				saveGameData.playerSpawnRot_x = spawnRot.x;
				saveGameData.playerSpawnRot_y = spawnRot.y;
				saveGameData.playerSpawnRot_z = spawnRot.z;
			}
		}

		public void Load(AVSavedCheckpointTO saveGameData)
		{
			if (_startWithTorch)
			{
				_gameState.MainCharacterTorch.Equip();
				_gameState.MainCharacterTorch.Ignite();
			}
			
			//Set AI spawns
			for (int i = 0; i < _aiSpawns.Length; ++i)
			{
				// Each AI is teleported and then given the actions found under its actions root,
				// in the order they appear in the hierarchy.
				AICharacter character = _gameState.GetAICharacter(_aiSpawns[i].aiName);
				character.Controller.Character.TeleportTo(
					_aiSpawns[i].aiSpawn.position, _aiSpawns[i].aiSpawn.rotation
				);

				CharacterActionBehaviour[] actions 
					= _aiSpawns[i].aiActionsRoot.GetComponentsInChildren<CharacterActionBehaviour>();
				ICharacterAction[] iActions = new ICharacterAction[actions.Length];

				for (int j = 0; j < iActions.Length; ++j)
				{
					iActions[j] = actions[j].GetCharacterAction(character);
				}

				character.Controller.SetActions(iActions, 0); //0 is idle action, AI will pick it up when they need it
			}

			// Load commands run after the torch and AI setup, in array order.
			for (int i = 0; i < _checkpointLoadCommands.Length; i++)
			{
				_checkpointLoadCommands[i].Execute();
			}
		}

		protected override void OnGameTriggerEnter()
		{
			// Does nothing while the player is dead or stealth detection is set. The checkpoint's
			// own trigger key also keeps it from firing more than once.
			if (!_gameState.GameplayBehaviour.deathBehaviour.IsDead
				&& !_triggerSystem.IsKeySet("STEALTH_IS_DETECTED_TRIGGERED")
				&& !_triggerSystem.IsKeySet(_uniqueCheckpointName))
			{
				// The key is set before any event is raised, so it stays set even when _gameInfo
				// is null.
				_triggerSystem.SetKey(_uniqueCheckpointName, true);

				if (_gameInfo != null)
				{

					EventHelper.RaiseEvent(this, OnCheckpointReached, new CheckpointEventArgs());

					// The level is unlocked only when a level has finished loading, so there is
					// always a level to pass.
					if (_levelLoader.HasLevelLoaded)
					{
						_levelUnlocker.UnlockLevel(_levelLoader.CurrentLoadedLevel);
					}
				}
			}
		}

		protected override void OnGameTriggerExit()
		{}

		private void OnDrawGizmos()
		{
			DrawSpawn(SpawnTransform, Color.red);

			for (int i = 0; i < _aiSpawns.Length; ++i)
			{
				if (_aiSpawns[i].aiSpawn != null)
				{
					DrawSpawn(_aiSpawns[i].aiSpawn, Color.green);
				}
			}
		}

		private void DrawSpawn(Transform spawn, Color color)
		{
			Gizmos.color = color;
			Gizmos.DrawSphere(spawn.position, 0.1f);
			Gizmos.DrawLine(spawn.position, spawn.position + spawn.forward * .5f);
		}

		[System.Serializable]
		private class CheckpointAISpawn
		{
			public string aiName;

			public Transform aiSpawn;

			public GameObject aiActionsRoot;

			public void Validate()
			{}
		}

		[SerializeField]
		private string _uniqueCheckpointName = "CHECKPOINT_";

		[Header("Player")]
		[SerializeField]
		private bool _savePlayerPositions = true;
	}
}
