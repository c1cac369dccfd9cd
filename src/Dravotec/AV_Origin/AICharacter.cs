/*
 * Base component for an AI-driven character. Each frame it steps a CharacterAIController, unless a
 * registered update blocker reports true. Mount, ladder and pickup requests are forwarded to a
 * CharacterMotionSystemBehaviour on the same object, and subclasses supply movement and rotation
 * through the abstract members. Initialize must run before the first unblocked Update, because
 * that is where the controller is created. Mount, dismount and pickup each attach a handler to the
 * motion state's event; the handler removes itself when it fires and re-raises the result as this
 * character's own event. When _addCharacter is set, the character registers with the game state
 * under its name once gameplay starts and unregisters when destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(CharacterController))]
    public abstract class AICharacter : MonoBehaviour, ICharacter, IMountableCharacter
    {
        [SerializeField]
        private bool _addCharacter;

        [SerializeField]
        private string _characterName;

        [SerializeField]
        private bool _loopActions;

        protected Transform _transform;
        private GameState _gameState;

        private CharacterMotionSystemBehaviour _motionSystem;

        /// <summary>
        /// Predicate shared with List.Find: it matches the first blocker whose delegate currently
        /// returns true, so a single active blocker is enough to block updates.
        /// </summary>
        private Predicate<UpdateBlocker> _isAnyBlockerActive = blocker => blocker.Invoke();

        private Animator _animator;

        public event EventHandler<AnimationEventArgs> OnAnimationEventEvent;

        public event EventHandler<System.EventArgs> OnMountEnteredEvent;
        public event EventHandler<System.EventArgs> OnMountExitedEvent;

        public event ContextEventHandler<ICharacter> OnPickupMountedEvent;

        public bool LoopActions
        {
            get { return _loopActions; }
        }

        public CharacterAIController Controller { get; private set; }

        public abstract bool IsMoving { get; }

        public abstract bool HasRotationalTarget { get; }

        protected bool IsUpdateBlocked
        {
            // Find returns null when no blocker is active or the list is empty, so an empty list
            // never blocks.
            get { return _updateBlockers.Find(_isAnyBlockerActive) != null; }
        }

        private List<UpdateBlocker> _updateBlockers = new List<UpdateBlocker>();

        public abstract Vector3 MovementTargetPosition { get; }

        public abstract Quaternion TargetRotation { get; }

        public Vector3 Position
        {
            get { return _transform.position; }
        }

        public Quaternion Rotation
        {
            get { return _transform.rotation; }
        }

        public bool IsInSpecialIdle { get; private set; }

        public int SpecialIdleType { get; private set; }

        public Transform RootTransform
        {
            get { return _transform; }
        }

        public bool IsIdle
        {
            // Counts as idle when there is no motion system at all; otherwise only while its base
            // motion state is active.
            get { return _motionSystem == null || _motionSystem.BasedMotionState.IsActive; }
        }

        protected virtual void Awake()
        {
            _transform = transform;
            // May be null; IsIdle and the ladder and pickup methods check for that before using
            // it.
            _motionSystem = GetComponent<CharacterMotionSystemBehaviour>();
            _animator = GetComponentInChildren<Animator>();
        }

        protected virtual void Start()
        {
            if (_addCharacter)
            {
                // Registration waits for gameplay start, because the game state only arrives
                // through this callback. Until then _gameState stays null, and OnDestroy relies on
                // that to skip removal.
                GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
                    {
                        _gameState = gameState;
                        _gameState.AddAICharacter(_characterName, this);
                    });
            }
        }

        protected virtual void OnDestroy()
        {
            // Skips removal when gameplay never started, since the character was then never
            // registered.
            if (_addCharacter && _gameState != null)
            {
                _gameState.RemoveAICharacter(_characterName);
            }
        }

        public virtual void Initialize(Vector3 spawnPosition, Quaternion spawnRotation, ICharacterAction[] actions)
        {
            // Starts the action list at index 0.
            Initialize(spawnPosition, spawnRotation, actions, 0);
        }

        public virtual void Initialize(Vector3 spawnPosition, Quaternion spawnRotation, ICharacterAction[] actions, int startIndex)
        {
            transform.position = spawnPosition;
            transform.rotation = spawnRotation;

            // A new controller is created on every call and replaces the previous one; the looping
            // flag comes from the inspector setting.
            Controller = new CharacterAIController(_loopActions);

            Controller.Initialize(this, actions, startIndex);
        }

        public abstract void SetSpeed(float speed);

        public abstract void MoveTo(Vector3 location, float stoppingDistance = 0);

        public abstract void StopMovement();

        public abstract void RotateTowards(Quaternion rotation);

        public abstract void SetTargetRotation(Quaternion rotation);

        public abstract void StopRotation();

        public void AddUpdateBlocker(UpdateBlocker blocker)
        {
            _updateBlockers.Add(blocker);
        }

        public void RemoveUpdateBlocker(UpdateBlocker blocker)
        {
            _updateBlockers.Remove(blocker);
        }

        protected virtual void Update()
        {
            // While any blocker is active, the controller is not stepped and the initialization
            // check below is skipped as well.
            if (!IsUpdateBlocked)
            {
                if (Controller == null)
                {
                    throw new InvalidOperationException("Cannot update the AICharacter before initialization.");
                }

                Controller.Update();
            }
        }

        public virtual void TeleportTo(Vector3 position, Quaternion rotation)
        {
            transform.position = position;
            transform.rotation = rotation;
        }

        /// <summary>
        /// Wraps the event name in AnimationEventArgs tagged "OnAnimationEvent" and republishes it
        /// to subscribers such as AIMount.
        /// </summary>
        private void OnAnimationEvent(string eventName)
        {
            EventHelper.RaiseEvent(this, OnAnimationEventEvent, new AnimationEventArgs("OnAnimationEvent", eventName));
        }

        public virtual bool EnterLadder(LadderController ladderController, bool mountFromTop)
        {
            // Fails without a motion system or when the ladder reports it cannot take this one.
            // Only then is the mount started, and true tells overrides such as NavMeshAICharacter
            // that the ladder was entered.
            if (_motionSystem != null && ladderController.CanMount(_motionSystem))
            {
                ladderController.Mount(_motionSystem, mountFromTop);

                return true;
            }

            return false;
        }

        public virtual bool TryExitLadder(LadderCharacterMotionState state)
        {
            // Only reports whether the given state is this character's ladder state; it does not
            // leave the ladder itself.
            if (_motionSystem != null && state == _motionSystem.LadderMotionState)
            {
                return true;
            }

            return false;
        }

        public void PickupItem(Vector3 mountPosition, Quaternion mountRotation, InteractablePickupBehaviour.EPickupAnimationType type)
        {
            if (_motionSystem != null)
            {
                // -1 never reaches TryMountToPoint: every handled enum value overwrites it, and
                // any other value throws.
                int finalMountType = -1;
                switch (type)
                {
                    case InteractablePickupBehaviour.EPickupAnimationType.Low:
                        finalMountType = 5;
                        break;
                    case InteractablePickupBehaviour.EPickupAnimationType.Mid:
                        finalMountType = MotionSystemConfig.MOUNT_TYPE_PICKUP_MID;
                        break;
                    case InteractablePickupBehaviour.EPickupAnimationType.High:
                        finalMountType = MotionSystemConfig.MOUNT_TYPE_PICKUP_HIGH;
                        break;
                    default:
                        throw new NotImplementedException();
                }

                // The handler is attached before the mount attempt, so a completion raised during
                // that call is still caught. HandleFinishedPickupMountEvent detaches it again.
                _motionSystem.MountMotionState.OnFinishedMountingToPointEvent += HandleFinishedPickupMountEvent;
                _motionSystem.MountMotionState.TryMountToPoint(finalMountType, mountPosition, mountRotation);
            }
        }

        public bool EnterMount(IAIMount mount, bool instant)
        {
            // Subscribing before TryMountAIMount catches a mount that completes inside the call.
            // On refusal the handler is removed, so it cannot fire for a later mount.
            _motionSystem.MountedMotionState.OnMountedEvent += HandleMountedEvent;
            if (!_motionSystem.MountedMotionState.TryMountAIMount(mount, instant))
            {
                _motionSystem.MountedMotionState.OnMountedEvent -= HandleMountedEvent;

                return false;
            }

            return true;
        }

        public void ExitCurrentMount(bool instant)
        {
            // Attached before Dismount so an immediate completion is still reported;
            // HandleDismountedEvent removes it.
            _motionSystem.MountedMotionState.OnDismountedEvent += HandleDismountedEvent;
            _motionSystem.MountedMotionState.Dismount(instant);
        }

        private void HandleMountedEvent(object sender, System.EventArgs e)
        {
            // Unsubscribing first means each successful EnterMount produces a single
            // OnMountEnteredEvent.
            _motionSystem.MountedMotionState.OnMountedEvent -= HandleMountedEvent;

            EventHelper.RaiseEvent(this, OnMountEnteredEvent, e);
        }

        private void HandleDismountedEvent(object sender, System.EventArgs e)
        {
            _motionSystem.MountedMotionState.OnDismountedEvent -= HandleDismountedEvent;

            EventHelper.RaiseEvent(this, OnMountExitedEvent, e);
        }

        /// <summary>
        /// Stores the flag and type for the properties. When an Animator was found in the children,
        /// it also writes them to the animator parameters, with the int type sent as a float.
        /// </summary>
        public void SetSpecialIdle(bool enableSpecialIdle, int idleType)
        {
            IsInSpecialIdle = enableSpecialIdle;
            SpecialIdleType = idleType;

            if (_animator != null)
            {
                _animator.SetBool("HasSpecialIdle", enableSpecialIdle);
                _animator.SetFloat("SpecialIdleType", idleType);
            }
        }

        #region Pickup Mount Events
        /// <summary>
        /// The mount type is ignored; subscribers only receive this character as context.
        /// </summary>
        private void HandleFinishedPickupMountEvent(int mountType)
        {           
            _motionSystem.MountMotionState.OnFinishedMountingToPointEvent -= HandleFinishedPickupMountEvent;

            EventHelper.RaiseEvent<ICharacter>(this, OnPickupMountedEvent);
        }
        #endregion
    }
}
