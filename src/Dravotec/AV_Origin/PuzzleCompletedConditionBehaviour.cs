/*
 * Looks up a puzzle by its serialized ID once gameplay starts and passes when that puzzle is
 * completed.
 */
using UnityEngine;
using Dravotec.Common.Pushables;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which checks if concrete puzzle is completed.
	/// </summary>
	public class PuzzleCompletedConditionBehaviour : Condition
	{
		[SerializeField]
		private string _puzzleID;
		
		private IPuzzle _puzzle;
		
		private PuzzleCompletedCondition condition;

		public override bool Passes { get { return condition == null ? false : condition.Passes; } }

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
				bool found = false;
				// A linear search over the puzzle system stops at the first matching ID. If none
				// matches, no condition is created and Passes stays false.
				for (int j = 0; j < gameState.PuzzleSystem.PuzzleCount; j++) {
					if (gameState.PuzzleSystem.GetPuzzle(j).PuzzleID == _puzzleID) {
						found = true;
						_puzzle = gameState.PuzzleSystem.GetPuzzle(j);
						break;
					}
				}
				
				if (found) {
					condition = new PuzzleCompletedCondition(_puzzle);
				}
			}, GameStartPriorities.lateInteractablesPriority);
		}
	}
}
