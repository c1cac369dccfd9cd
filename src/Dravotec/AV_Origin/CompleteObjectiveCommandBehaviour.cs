/*
 * Marks the objective named by _objectiveKey as completed. The objective system is captured in the
 * gameplay-started callback, and DoExecute uses it without a null check, so execution requires
 * gameplay to have started.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// A command behaviour that triggers completion of an objective.
    /// </summary>
    public class CompleteObjectiveCommandBehaviour : CommandBehaviour
    {
        private ObjectiveSystem _objectiveSystem;
        [SerializeField] private string _objectiveKey = "OBJECTIVE_";

        protected override void Start()
        {
            base.Start();
            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _objectiveSystem = gameState.ObjectiveSystem;
            });
        }

        protected override void DoExecute()
        {
            _objectiveSystem.SetObjectiveCompleted(_objectiveKey, true);
        }

    }
}
