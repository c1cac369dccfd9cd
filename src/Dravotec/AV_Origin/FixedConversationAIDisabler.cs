/*
 * Stops the AI character from updating while the dialogue actor is in a cutscene conversation, by
 * registering IsUpdateBlocked as an update blocker in Start and removing it in OnDestroy; a null
 * actor never blocks.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Temporary disables the actor AI in fixed conversations.
    /// </summary>
    public class FixedConversationAIDisabler : MonoBehaviour
    {
        private void Awake()
        {
        }

        private void Start()
        {
            _aiCharacter.AddUpdateBlocker(IsUpdateBlocked);
        }

        private void OnDestroy()
        {
            _aiCharacter.RemoveUpdateBlocker(IsUpdateBlocked);
        }

        private bool IsUpdateBlocked()
        {
            return _dialogueActor.DialogueActor != null && _dialogueActor.DialogueActor.IsInCutsceneConversation;
        }

        [SerializeField]
        private DialogueActorBehaviour _dialogueActor;
        
        [SerializeField]
        private AICharacter _aiCharacter;
    }
}
