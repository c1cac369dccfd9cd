/*
 * Shows and hides a character's radio around radio conversations. Conversation start and end
 * events drive an animator-based equippable, and while the radio is equipped the player's puzzle
 * input and advanced movement are blocked. Awake builds the equippable and stows it at once, and
 * Start wires the events and blockers when gameplay begins. Update mirrors the equipped state onto
 * the radio object, and LateUpdate fades the radio animation layer according to the character's
 * motion state.
 */
using System;
using UnityEngine;


namespace Dravotec.AV_Origin
{
    public class RadioBehaviour : MonoBehaviour
    {
        private const string _equipAnimatorStatePath = "Radio.Equip";
        private const string _storeAnimatorStatePath = "Radio.Store";

        private const float _equipAnimationFraction = 0.1f;
        private const float _storeAnimationFraction = 0.9f;

        private const int _animationLayerID = 2;
        /// <summary>
        /// Seconds for the radio layer weight to ramp fully between 0 and 1 in LateUpdate.
        /// </summary>
        private const float _layerWeightBlendDuration = 0.25f;

        [SerializeField]
        [Header("Components")]
        private Animator _characterAnimator;
        [SerializeField]
        private GameObject _radioRoot;
        [SerializeField]
        private CharacterMotionSystemBehaviour _characterMotionSystem;
        [SerializeField]
        [Header("Settings")]
        private TransformOffsetContainer _equippedTransformOffsets;


        private IEquippable _equippable;
        private IConversationController _conversationController;
        private PlayerController _playerController;
        /// <summary>
        /// Motion states in which the radio layer fades out even while the radio is equipped. They
        /// are matched by exact runtime type, so a subclass of one of these states is not blocked.
        /// </summary>
        private readonly Type[] _nonEquippedStateTypes = new Type[]
            {
                typeof (CrateCharacterMotionState),
                typeof (GrappleCharacterMotionState),
                typeof (HangCharacterMotionState),
                typeof (InteractAnimationsCharaterMotionState),
                typeof (LadderCharacterMotionState),
                typeof (RopePullCharacterMotionState),
                typeof (RopeSwingCharacterMotionState),
                typeof (ZiplineCharacterMotionState)
            };

        private void Awake()
        {
            // Wraps a parent-based equippable for the radio root in an animator-driven one that
            // plays the Radio.Equip and Radio.Store states on layer 2.
            _equippable = new AnimatorDelayedEquippable(
                _characterAnimator,
                new ParentEquippable(_radioRoot.transform, _equippedTransformOffsets, _equippedTransformOffsets, 0),
                _animationLayerID,
                _equipAnimatorStatePath, _storeAnimatorStatePath,
                false, _equipAnimationFraction, _storeAnimationFraction,
                blendLayerWeight: true, layerBlendDuration: 0.2f);

            // Starts stowed, so the radio stays hidden until a radio conversation begins.
            _equippable.StoreInstant(); 
        }

        private void Start()
        {
            // The controllers are only available once gameplay starts, so event wiring and blocker
            // registration wait for this callback.
            GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
                {
                    _conversationController = gameState.ConversationController;
                    _playerController = gameState.GameplayBehaviour.playerController;

                    _conversationController.OnConversationStartedEvent += HandleConversationStartedEvent;
                    _conversationController.OnConversationEndedEvent += HandleConversationEndedEvent;

                    // While IsRadioEquipped returns true, the player controller blocks puzzle
                    // input and advanced movement.
                    _playerController.AddPuzzleInputBlocker(IsRadioEquipped);
                    _playerController.AddAdvancedMovementBlocker(IsRadioEquipped);
                });
        }

        private void OnDestroy()
        {
            // These fields stay null if the gameplay-started callback never ran, and in that case
            // unsubscription is skipped.
            if (_conversationController != null)
            {
                _conversationController.OnConversationStartedEvent -= HandleConversationStartedEvent;
                _conversationController.OnConversationEndedEvent -= HandleConversationEndedEvent;
            }

            if (_playerController != null)
            {
                _playerController.RemovePuzzleInputBlocker(IsRadioEquipped);
                _playerController.RemoveAdvancedMovementBlocker(IsRadioEquipped);
            }
        }


        private void Update()
        {
            // Advances the equippable before IsEquipped is read, so the radio object's visibility
            // reflects this frame's state.
            _equippable.OnUpdate();

            bool shouldBeActive = _equippable.IsEquipped;
            if (_equippable.IsEquipped != _radioRoot.activeSelf)
            {
                _radioRoot.SetActive(shouldBeActive);
            }
        }

        private void LateUpdate()
        {
            //Layer weighting (use late update to test after the character motion system)
            if (_characterMotionSystem != null)
            {
                //Determine it it should be turned on of off
                bool shouldBeOn = _equippable.IsEquipped && !IsBlockedType(_characterMotionSystem.CharacterMotionSystem.ActiveState.GetType());

                //Get the blended weight based on the start and end time and set it
                float targetWeight = (Time.deltaTime/_layerWeightBlendDuration)*(shouldBeOn ? 1 : -1);
                // Moves the weight one step per frame and clamps it to 0..1. For example, at 60
                // fps deltaTime is about 0.0167, giving a step of about 0.067, so a full fade
                // takes about 15 frames (0.25 s).
                _characterAnimator.SetLayerWeight(_animationLayerID, Mathf.Clamp01(_characterAnimator.GetLayerWeight(_animationLayerID) + targetWeight));
            }
        }

        private bool IsBlockedType(Type type)
        {
            for (int i = 0; i < _nonEquippedStateTypes.Length; i++)
            {
                if (_nonEquippedStateTypes[i] == type)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsRadioEquipped()
        {
            return _equippable.IsEquipped;
        }

        private void TryEquip()
        {
            if (!_equippable.IsEquipped)
            {
                // Sets the animator bool before starting the equip. The IsEquipped guard keeps a
                // repeated conversation start from re-triggering it.
                _characterAnimator.SetBool("Radio_Equipped" ,true);
                _equippable.Equip();
            }
        }

        private void TryStore()
        {
            if (_equippable.IsEquipped)
            {
                _characterAnimator.SetBool("Radio_Equipped", false);
                _equippable.Store();
            }
        }

        /// <summary>
        /// Only conversations flagged as radio conversations equip or store the radio; other
        /// conversations leave it as it is.
        /// </summary>
        private void HandleConversationStartedEvent(IConversation conversation)
        {
            if (conversation.IsRadioConversation)
            {
                TryEquip();
            }
        }

        private void HandleConversationEndedEvent(IConversation conversation)
        {
            if (conversation.IsRadioConversation)
            {
                TryStore();
            }
        }
    }
}
