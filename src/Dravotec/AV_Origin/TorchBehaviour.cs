/*
 * Equips, stores and lights a character's torch: equip and store calls go through an
 * animator-driven equippable built in Awake, while Update keeps the animator in step each frame.
 * Once gameplay starts it collects the settings, player controller, motion system and a dialogue
 * actor, and registers a predicate that blocks torch input while mounted. Each frame it forces the
 * torch away during cutscene conversations or blocked input, toggles the torch object from
 * settings, and fades the torch animation layer by motion state. Storing puts the flame out, and
 * putting it out stores an equipped torch.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    // Torch equipping mechanism

    public class TorchBehaviour : MonoBehaviour, IEquippable, ITorch
    {
        private const string _equipAnimatorStatePath = "Torch.Torch_Equip";
        private const string _storeAnimatorStatePath = "Torch.Torch_Store";

        private const string _torchEquippedParamName = "Torch_Equipped";

        private const float _equipAnimationFraction = 0.0f;
        private const float _storeAnimationFraction = 0.65f;

        private const float _layerBlendTime = 0.3f;

        private const int _animationLayerID = 1;

        [Header("Components")]
        [SerializeField]
        private Animator _characterAnimator;

        [SerializeField]
        [Header("Settings")]
        private TransformOffsetContainer _equippedTransformOffsets;
        [SerializeField]
        private TransformOffsetContainer _storedTransformOffsets;
        [SerializeField]
        private float _equipBlendTime;

        [SerializeField]
        private ChildObjectFinderBehaviour _childObjectFinder;

        [SerializeField]
        private string _torchObjectName;

        private IEquippable _equippable = null;
        private GameObject _torchObject;

        private GameMechanicsSettings _gameMechanicsSettings;
        private PlayerController _playerController;
        private CharacterMotionSystemBehaviour _motionSystem;

        private IDialogueActor _adamActor;

        public event ContextEventHandler<ITorch> OnTurnedOnEvent;
        public event ContextEventHandler<ITorch> OnTurnedOffEvent;

        private void Awake()
        {
            // Wraps a parent-switching equippable, moving between the equipped and stored offsets,
            // in an animator-based one using the equip and store state paths on layer 1;
            // StoreInstant then starts the torch in its stored place.
            _equippable = new AnimatorDelayedEquippable(_characterAnimator, new ParentEquippable(transform, _equippedTransformOffsets, _storedTransformOffsets, _equipBlendTime), _animationLayerID, _equipAnimatorStatePath, _storeAnimatorStatePath, /*useDefaultTimingConfig*/ true, _equipAnimationFraction, _storeAnimationFraction, /*useFixedBlendTime*/ false, _layerBlendTime);
            _equippable.StoreInstant();
            _torchObject = _childObjectFinder.GetObject( _torchObjectName );
        }

        private void Start()
        {
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _gameMechanicsSettings = gameState.GameplayBehaviour.gameMechanicsSettings;
                _playerController = gameState.GameplayBehaviour.playerController;
                _motionSystem = gameState.MainCharacterMotionSystem;
                _adamActor = gameState.GetDialogueActor( "ADAM" );
                // The controller calls this predicate to decide whether torch input is blocked; it
                // is removed again in OnDestroy.
                _playerController.AddTorchInputBlocker(IsTorchInputBlocked);
            }, GameStartPriorities.lateInteractablesPriority);
        }

        private void OnDestroy()
        {
            if (_playerController != null)
            {
                _playerController.RemoveTorchInputBlocker(IsTorchInputBlocked);
            }
        }

        private void Update()
        {
            OnUpdate();

            // Torch visibility follows the mechanics setting only after gameplay start has
            // supplied both the settings and the dialogue actor.
            if (_gameMechanicsSettings != null)
            {
                if (_adamActor != null)
                {
                    bool enabled = _gameMechanicsSettings.TorchEnabled;
                    if (_torchObject.activeSelf != enabled)
                    {
                        _torchObject.SetActive(enabled);
                    }
                }
            }

            // Forced stores wait until no equip or store transition is running.
            if (_adamActor != null && _adamActor.IsInCutsceneConversation && IsEquipped && !IsTransitioningEquipped)
            {
                Store();
            }

            if (IsEquipped && IsTorchInputBlocked() && !IsTransitioningEquipped)
            {
                Store();
            }

            // The animator's equipped flag is true only once equipping has finished, not during
            // the transition.
            _characterAnimator.SetBool(_torchEquippedParamName, IsEquipped && !IsTransitioningEquipped );

            var currentState = _characterAnimator.GetCurrentAnimatorStateInfo(0);
            var nextState = _characterAnimator.GetNextAnimatorStateInfo(0);
            // The torch layer is shown only when equipped and the character is not on a ladder,
            // hanging, interacting, starting, falling or landing a jump, including a transition
            // into landing.
            bool isBlended = IsEquipped &&
                             !_motionSystem.LadderMotionState.IsActive &&
                             !currentState.IsState(MotionSystemConfig.STATE_IDS_LAND_JUMP) &&
                             !currentState.IsState(MotionSystemConfig.STATE_IDS_FALL) &&
                             !currentState.IsState(MotionSystemConfig.STATE_IDS_START_JUMP) &&
                             !(_characterAnimator.IsInTransition(0) && nextState.IsState(MotionSystemConfig.STATE_IDS_LAND_JUMP)) &&
                             !_motionSystem.HangMotionState.IsActive &&
                             !_motionSystem.InteractAnimMotionState.IsActive;
            // Moves the weight toward 1 or 0 by deltaTime / 0.3 and clamps it; at 0.1 s per frame
            // it changes by a third, so a full fade takes 0.3 s.
            _characterAnimator.SetLayerWeight(
                _animationLayerID,
                Mathf.Clamp01(_characterAnimator.GetLayerWeight(_animationLayerID) +
                              (isBlended ? 1 : -1) * (Time.deltaTime / _layerBlendTime)));
        }

        #region IEquippable

        public bool IsEquipped
        {
            get
            {
                return _equippable.IsEquipped;
            }
        }

        public bool IsTransitioningEquipped
        {
            get
            {
                return _equippable.IsTransitioningEquipped;
            }
        }

        public void Equip()
        {
            _equippable.Equip();
        }

        public void EquipInstant()
        {
            _equippable.EquipInstant();
        }

        /// <summary>
        /// Storing puts out a lit torch, so the flame goes out when it is put away.
        /// </summary>
        public void Store()
        {
            _equippable.Store();
            if ( IsIgnited )
            {
                Disable();
            }
        }

        public void StoreInstant()
        {
            _equippable.StoreInstant();
            if ( IsIgnited )
            {
                Disable();
            }
        }

        public void OnUpdate()
        {
            _equippable.OnUpdate();
        }

        #endregion // IEquippable

        #region ITorch
        public bool IsIgnited
        {
            get;
            private set;
        }

        /// <summary>
        /// Raises OnTurnedOnEvent only on a change from out to lit, after IsIgnited is set, so
        /// handlers see the torch as lit.
        /// </summary>
        public void Ignite()
        {
            if (!IsIgnited)
            {
                IsIgnited = true;
                EventHelper.RaiseEvent(this, OnTurnedOnEvent);
            }
        }

        public void Disable()
        {
            // OnTurnedOffEvent fires before IsIgnited is cleared, so handlers still read it as
            // lit; clearing it before the Store below stops Store from calling Disable again.
            if (IsIgnited)
            {
                EventHelper.RaiseEvent(this, OnTurnedOffEvent);
                IsIgnited = false;
            }

            if ( IsEquipped && !IsTransitioningEquipped )
            {
                Store();
            }
        }
        #endregion // ITorch

        /// <summary>
        /// Returns false until gameplay start supplies the motion system; afterwards input is
        /// blocked while the mounted state is active.
        /// </summary>
        private bool IsTorchInputBlocked()
        {
            if (_motionSystem == null)
                return false;

            return _motionSystem.MountedMotionState.IsActive;
        }
    }
}
