/*
 * Takes an actor's NavMeshAgent out of control while the actor is in a cutscene conversation. The
 * agent is switched off when the entering event fires and switched back on at exit, with
 * subscriptions made in Start and removed in OnDestroy.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Enables navmesh controlling of an actor depending on whether he is in a fixed conversation or not.
	/// </summary>
    public class NavMeshDialogueView : MonoBehaviour
    {
        #region MonoBehaviour
        private void Awake()
        {
        }

        private void Start()
        {
            _dialogueActor.DialogueActor.OnActorEnteringCutsceneConversationEvent += HandleEnteringFixedConversationEvent;
            _dialogueActor.DialogueActor.OnActorExitCutsceneConversationEvent += HandleExitFixedConversationEvent;
        }

        private void OnDestroy()
        {
            _dialogueActor.DialogueActor.OnActorEnteringCutsceneConversationEvent -= HandleEnteringFixedConversationEvent;
            _dialogueActor.DialogueActor.OnActorExitCutsceneConversationEvent -= HandleExitFixedConversationEvent;
        }
        #endregion

        #region NavMeshDialogueView
        private void HandleEnteringFixedConversationEvent(IDialogueActor actor)
        {
            // Clearing updatePosition and updateRotation alongside enabled means the agent no
            // longer writes the transform's position or rotation.
            _navMeshAgent.enabled = false;
            _navMeshAgent.updatePosition = false;
            _navMeshAgent.updateRotation = false;
        }

        private void HandleExitFixedConversationEvent(IDialogueActor actor)
        {
            // Exit restores all three settings to true, regardless of their values before
            // entering.
            _navMeshAgent.enabled = true;
            _navMeshAgent.updatePosition = true;
            _navMeshAgent.updateRotation = true;
        }
        #endregion

        #region Private
        [SerializeField]
        private DialogueActorBehaviour _dialogueActor;

        [SerializeField]
        private UnityEngine.NavMeshAgent _navMeshAgent;
        #endregion
    }
}
