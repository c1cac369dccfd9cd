/*
 * Wraps a DialogueActor that Awake builds from the Inspector settings. The actor is registered
 * with the game state once gameplay starts and removed again on destroy. Lip sync goes through a
 * Salsa3D strategy when enabled and through a plain AudioSource strategy otherwise. Update drives
 * the actor every frame. Actors keyed as ADAM also snap the character motion system to the ground
 * when they leave a cutscene conversation.
 */
using CrazyMinnow.SALSA;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Behaviour for a DialogueActor object.
    /// Each actor should have a unique name key (defined within the MonoBehaviour inspector)
    /// that will be used when requesting specific actors to perform conversations.
    /// </summary>
    public class DialogueActorBehaviour : MonoBehaviour
    {
        [SerializeField]
        private string _actorNameKey;
        [SerializeField]
        private bool _overrideLocalizationKey;
        [SerializeField]
        private string _localizationKey;
        [SerializeField]
        private AudioSource _sayLineAudioSource;
        [SerializeField]
        private Transform _rootTransform;

        [SerializeField, Header("Lip Syncing")]
        private bool _useSalsa = false;
        [SerializeField, BoolCondition("_useSalsa")]
        private Salsa3D _salsa;

        private GameState _gameState;
        private CharacterMotionSystem _characterMotionSystem;

        [SerializeField]
        private Vector3 _lookAtPositionOffset = new Vector3(0f, 1.6f, 0.2f);
        [SerializeField]
        private bool _canBeLookedAt = true;

        public bool IsAdam
        {
            get
            {
                return _actorNameKey == "ADAM" || _actorNameKey == "ADAM_RADIO";
            }
        }

        public DialogueActor DialogueActor
        {
            get;
            private set;
        }

        private void Awake()
        {
            // Falls back to this object's transform when no root is assigned.
            if (_rootTransform == null)
            {
                _rootTransform = this.transform;
            }

            IDialogueActorAudioStrategy audioStrategy;
            // Only the chosen strategy's component is used; the other serialized reference is
            // ignored.
            if (_useSalsa)
            {
                audioStrategy = new SalsaDialogueActorAudioStrategy(_salsa);
            }
            else
            {
                audioStrategy = new AudioSourceDialogueActorAudioStrategy(_sayLineAudioSource);
            }

            DialogueActor = new DialogueActor(_actorNameKey, _rootTransform, _overrideLocalizationKey, _localizationKey, audioStrategy, _canBeLookedAt, _lookAtPositionOffset);

            // IsAdam compares the key against two exact strings, so the check is case-sensitive.
            if (IsAdam)
            {
                DialogueActor.OnActorExitCutsceneConversationEvent += HandleActorExitFixedConversationEvent;
            }
        }

        private void Start()
        {
            // Registration waits for gameplay to start and runs at the interactables priority,
            // which places it in order among the other gameplay-started subscribers.
            GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
            {
                _gameState = gameState;
                _gameState.AddDialogueActor(DialogueActor);
                if (IsAdam)
                {
                    _characterMotionSystem = gameState.MainCharacterMotionSystem.CharacterMotionSystem;
                }
            }, GameStartPriorities.interactablesPriority);
        }

        private void OnDestroy()
        {
            // _gameState is set only when registration has run, so actors that were never added
            // are not removed.
            if (_gameState != null)
            {
                _gameState.RemoveDialogueActor(DialogueActor);
            }
            if (IsAdam)
            {
                DialogueActor.OnActorExitCutsceneConversationEvent -= HandleActorExitFixedConversationEvent;
            }
        }

        private void Update()
        {
            // Updates the dialogue actor VO
            DialogueActor.OnUpdate();
        }

        /// <summary>
        /// Uses the motion system captured at gameplay start, so it relies on that callback having
        /// run before the event fires.
        /// </summary>
        private void HandleActorExitFixedConversationEvent(IDialogueActor actor)
        {
            _characterMotionSystem.MoveToGround();
        }
    }
}
