using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Teleports back to the start position of the actor. Optionally plays the standing animation first if the actor is sitting.
    /// </summary>
    public class ReturnDialogueActorCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private string _actorName = null;
        [SerializeField] private bool _teleportBack = false;

        private ICommand _command;

        private void Awake()
        {
        }

        protected override void Start()
        {
            base.Start();

            // Late priority so this runs after the dialogue started event when the actor comes
            // from a dialogue. Executing earlier does nothing.
            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _command = new ReturnDialogueActorCommand(gameState.GetDialogueActor(_actorName), _teleportBack);
            }, GameStartPriorities.lateInteractablesPriority);
            // Needs to happen after the Dialogue started event, if it's from a dialogue
        }

        protected override void DoExecute()
        {
            if (_command != null)
            {
                _command.Execute();
            }
        }
    }
}
