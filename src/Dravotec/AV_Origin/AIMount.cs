/*
 * A point in the scene where an IMountableCharacter can be mounted; Awake turns the inspector's
 * animation choice into a motion-system mount type. Mount adds an update blocker to the character
 * and asks it to enter. Once the character reports the enter as finished, the mount can reparent
 * it, snap it into place, run the on-mounted commands and raise OnEnterAnimationFinishedEvent.
 * While entered, LateUpdate pins the character to _mountedParent every frame. Dismount restores
 * the saved parent if reparenting is on and asks the character to exit. When the exit finishes,
 * the blocker is removed, the optional callback runs and the on-dismounted commands execute.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AIMount : MonoBehaviour, IAIMount
    {
        [SerializeField]
        [Header("Enter")]
        private Transform _enterLocation;

        [SerializeField]
        private Transform _enterLookAt;

        [SerializeField]
        private MountAnimationType _mountAnimations;

        [SerializeField]
        [Header("Mounted")]
        private bool _changeParent;

        [SerializeField]
        private Transform _mountedParent;

        [SerializeField]
        private bool _resetLocalPosition;

        [SerializeField]
        private CommandBehaviour[] _onMountedCommands;

        [SerializeField]
        private CommandBehaviour[] _onDismountedCommands;

        /// <summary>
        /// Set at the start of Mount and cleared when the exit finishes; IsMounted, and through it
        /// the update blocker, read this field.
        /// </summary>
        private IMountableCharacter _currentMountedCharacter;
        private bool _mountedInstant;

        private Transform _oldParent;
        /// <summary>
        /// Optional callback passed to Mount; it runs once the exit has finished.
        /// </summary>
        private Action _dismountAction;

        /// <summary>
        /// True only between the end of the enter and the start of Dismount. It gates the pinning
        /// in LateUpdate, so the enter and exit animations can move the character freely.
        /// </summary>
        private bool _isEntered;

        private int _mountID;

        /// <summary>
        /// Unity serializes enum fields by their integer value, so the explicit numbers keep
        /// inspector selections tied to the same entries.
        /// </summary>
        private enum MountAnimationType
        {
            Car_LF = 0,
            Car_RF = 1,
            Oxford_Sleeping = 2,
            MineCart = 3,
            OnFloor = 4,
            CrateDragging = 5,
            MineCartTied = 6
        }

        private void Awake()
        {
            // Maps the inspector selection to a mount id once, so MountType stays fixed for the
            // component's lifetime.
            switch (_mountAnimations)
            {
                case MountAnimationType.Car_LF:
                    _mountID = MotionSystemConfig.MOUNT_TYPE_CAR_LEFT;
                    break;
                case MountAnimationType.Car_RF:
                    _mountID = MotionSystemConfig.MOUNT_TYPE_CAR_RIGHT;
                    break;
                case MountAnimationType.Oxford_Sleeping:
                    _mountID = MotionSystemConfig.MOUNT_TYPE_SLEEPING;
                    break;
                case MountAnimationType.MineCart:
                    _mountID = MotionSystemConfig.MOUNT_TYPE_MINECART;
                    break;
                case MountAnimationType.OnFloor:
                    _mountID = MotionSystemConfig.MOUNT_TYPE_FELL_ON_FLOOR;
                    break;
                case MountAnimationType.CrateDragging:
                    _mountID = MotionSystemConfig.MOUNT_TYPE_CRATE;
                    break;
                case MountAnimationType.MineCartTied:
                    _mountID = MotionSystemConfig.MOUNT_TYPE_MINECART_TIED;
                    break;
                default:
                    throw new NotImplementedException();
            }
        }

        public event ContextEventHandler<IAIMount> OnEnterAnimationFinishedEvent;
        public event EventHandler<AnimationEventArgs> OnAnimationEventEvent;

        public int MountType
        {
            get { return _mountID; }
        }

        public Transform EnterLocation
        {
            get { return _enterLocation; }
        }

        public Transform EnterLookAtLocation
        {
            get { return _enterLookAt; }
        }

        public bool IsMounted
        {
            get { return _currentMountedCharacter != null; }
        }

        public void Mount(IMountableCharacter character, bool playEnterAnimation, Action dismountAction = null)
        {
            if (character == null)
            {
                throw new ArgumentNullException("character");
            }

            // Subscribed before EnterMount, so an enter that completes inside that call is still
            // handled.
            character.OnMountEnteredEvent += HandleMountEnteredEvent;

            _currentMountedCharacter = character;
            _mountedInstant = !playEnterAnimation;

            // The blocker returns IsMounted, so the character's own update logic stays paused
            // while it is assigned here, including during the enter and exit animations.
            _currentMountedCharacter.AddUpdateBlocker(IsMountedBlocked);

            _dismountAction = dismountAction;

            _isEntered = false;

            // On refusal the subscription and blocker are undone, and animation events are never
            // forwarded.
            if (!character.EnterMount(this, _mountedInstant))
            {
                character.OnMountEnteredEvent -= HandleMountEnteredEvent;
                _currentMountedCharacter.RemoveUpdateBlocker(IsMountedBlocked);
                return;
            }

            // From here on, animation events from the character are re-raised by this mount until
            // the exit finishes.
            _currentMountedCharacter.OnAnimationEventEvent += HandleAnimationEvents;
        }

        public void Dismount(bool instant)
        {
            _isEntered = false;

            // Restores the parent saved in OnEnterAnimationFinished and keeps the world pose, so
            // the exit starts from where the character sits.
            if (_changeParent)
            {
                _currentMountedCharacter.RootTransform.SetParent(_oldParent, true);
            }

            _currentMountedCharacter.OnMountExitedEvent += HandleMountExitedEvent;
            _currentMountedCharacter.ExitCurrentMount(instant);
        }

        private bool IsMountedBlocked()
        {
            return IsMounted;
        }

        private void LateUpdate()
        {
            if (IsMounted && _isEntered)
            {
                // With reparenting and reset, a zero local pose keeps the character exactly on
                // _mountedParent. Otherwise the world pose is copied from _mountedParent each
                // frame, which also covers the case without reparenting.
                if (_changeParent && _resetLocalPosition)
                {
                    _currentMountedCharacter.RootTransform.localPosition = Vector3.zero;
                    _currentMountedCharacter.RootTransform.localRotation = Quaternion.identity;
                }
                else
                {
                    _currentMountedCharacter.RootTransform.position = _mountedParent.position;
                    _currentMountedCharacter.RootTransform.rotation = _mountedParent.rotation;
                }
            }
        }

        private void HandleMountEnteredEvent(object sender, System.EventArgs e)
        {
            _currentMountedCharacter.OnMountEnteredEvent -= HandleMountEnteredEvent;

            OnEnterAnimationFinished();

            
        }

        private void HandleMountExitedEvent(object sender, System.EventArgs e)
        {
            _currentMountedCharacter.OnMountExitedEvent -= HandleMountExitedEvent;

            OnExitAnimationFinished();
        }

        private void OnEnterAnimationFinished()
        {
            if (_changeParent)
            {
                _oldParent = _currentMountedCharacter.RootTransform.parent;

                // worldPositionStays is the inverse of _resetLocalPosition: when the local pose is
                // reset right after, the world pose need not be kept.
                _currentMountedCharacter.RootTransform.SetParent(_mountedParent, !_resetLocalPosition);
            }

            //After keeping local pose you need to reset it!
            if (_resetLocalPosition || _mountedInstant)
            {
                _currentMountedCharacter.RootTransform.localPosition = Vector3.zero;
                _currentMountedCharacter.RootTransform.localRotation = Quaternion.identity;
            }

            // The commands run once the character is in place and before subscribers hear that the
            // enter finished.
            for (int i = 0; i < _onMountedCommands.Length; ++i)
            {
                _onMountedCommands[i].Execute();
            }

            _isEntered = true;

            EventHelper.RaiseEvent<IAIMount>(this, OnEnterAnimationFinishedEvent);
        }

        private void OnExitAnimationFinished()
        {
            _currentMountedCharacter.OnAnimationEventEvent -= HandleAnimationEvents;
            _currentMountedCharacter.RemoveUpdateBlocker(IsMountedBlocked);

            // Cleared before the callback and the commands run, so IsMounted is already false
            // inside them.
            _currentMountedCharacter = null;

            if (_dismountAction != null)
            {
                _dismountAction();
            }

            for (int i = 0; i < _onDismountedCommands.Length; ++i)
            {
                _onDismountedCommands[i].Execute();
            }
        }

        /// <summary>
        /// Re-raises the character's animation event with this mount as the sender.
        /// </summary>
        private void HandleAnimationEvents(object sender, AnimationEventArgs e)
        {
            EventHelper.RaiseEvent(this, OnAnimationEventEvent, e);
        }
    }
}
