/*
 * Command that adds the objective with the configured key to the game state's objective system on
 * each execution.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AddObjectiveCommandBehaviour : CommandBehaviour
    {
        private ObjectiveSystem _objectiveSystem;
        [SerializeField]
        private string _objectiveKey = "OBJECTIVE_";

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent(delegate (GameState gameState)
            {
                _objectiveSystem = gameState.ObjectiveSystem;
            });
        }

        protected override void DoExecute()
        {
            // _objectiveSystem is set only after gameplay starts; an earlier execution throws
            // NullReferenceException.
            _objectiveSystem.AddObjective(_objectiveKey);
        }
    }
}
