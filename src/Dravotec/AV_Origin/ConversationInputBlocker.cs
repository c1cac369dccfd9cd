/*
 * Blocks player input and motion control while the dialogue on this GameObject is in progress and
 * the actor found under the key "ADAM" is in a cutscene conversation. Registration waits until
 * gameplay has started, because the player controller and the actor are read from the game state
 * passed to that callback. OnDestroy removes the same predicate from both lists.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(DialogueBehaviour))]
    public class ConversationInputBlocker : MonoBehaviour
    {
        private void Awake()
        {
            _dialogue = GetComponent<DialogueBehaviour>();
        }

        private void Start()
        {
            // Subscribed with a priority one above lateInteractablesPriority, so its ordering
            // relative to other gameplay-started handlers depends on that value.
            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                _playerController = gameState.GameplayBehaviour.playerController;
                // One predicate serves as both the input blocker and the motion controller
                // disabler, so both are lifted at the same moment.
                _playerController.AddInputBlocker(IsInConversationBlocked);
                _playerController.AddMotionControllerDisabler(IsInConversationBlocked);

                if (_dialogue != null && _dialogue.Conversation != null)
                {
                    _dialogue.Conversation.OnConversationStartedEvent += HandleConversationStartedEvent;
                    _dialogue.Conversation.OnConversationEndedEvent += HandleConversationEndedEvent;
                }

                _adamActor = gameState.GetDialogueActor("ADAM");

            }, GameStartPriorities.lateInteractablesPriority + 1);
        }

        private void OnDestroy()
        {
            if (_playerController != null)
            {
                _playerController.RemoveInputBlocker(IsInConversationBlocked);
                _playerController.RemoveMotionControllerDisabler(IsInConversationBlocked);
            }

            if (_dialogue != null && _dialogue.Conversation != null)
            {
                _dialogue.Conversation.OnConversationStartedEvent -= HandleConversationStartedEvent;
                _dialogue.Conversation.OnConversationEndedEvent -= HandleConversationEndedEvent;
            }
        }

        private bool IsInConversationBlocked()
        {
            // Without a dialogue or a conversation, nothing is blocked.
            if (_dialogue == null || _dialogue.Conversation == null)
            {
                return false;
            }

            return _dialogue.Conversation.IsInProgress && _adamActor.IsInCutsceneConversation;
        }

        private void HandleConversationStartedEvent(IConversation conversation)
        {

        }

        private void HandleConversationEndedEvent(IConversation conversation)
        {

        }

        private DialogueBehaviour _dialogue;
        private PlayerController _playerController;
        private IDialogueActor _adamActor;

    }
}
