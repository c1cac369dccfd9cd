/*
 * Turns the completion of one puzzle, chosen by _puzzleID, into an ITrigger signal. Once gameplay
 * starts, it listens to the puzzle system's completed event at the late interactables priority.
 * When the completed puzzle's ID matches, it raises enter and then exit in the same call, so a
 * TriggeredBehaviour on this GameObject runs OnGameTriggerEnter followed at once by
 * OnGameTriggerExit.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class PuzzleCompletedTriggerBehaviour : MonoBehaviour, ITrigger
		{
		[SerializeField]
		private string		_puzzleID;					//the puzzle identification 

		private PuzzleSystem	_puzzleSystem;				//reference to the puzzle system to get the puzzle objects


		#region ITrigger Members

		public event EventHandler<EventArgs>	OnTriggerEnterEvent;
		public event EventHandler<EventArgs>	OnTriggerExitEvent;

		#endregion
		#region Monobehaviour functions
		/// <summary>
		/// Setup the necessary components here.
		/// </summary>
		private void Awake()
		{
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(delegate(GameState gameState)
			                                            {
				_puzzleSystem = gameState.PuzzleSystem;

				//subscribe to the puzzle completed system.
				_puzzleSystem.OnPuzzleCompletedEvent += HandlePuzzleCompletedEvent;
			}, GameStartPriorities.lateInteractablesPriority
			);
		}
		
		private void OnDestroy()
		{
			// _puzzleSystem is set only once gameplay has started, so a component destroyed before
			// then has nothing to unsubscribe.
			if (_puzzleSystem != null)
			{
				_puzzleSystem.OnPuzzleCompletedEvent -= HandlePuzzleCompletedEvent;
			}
		}
		#endregion


		#region Handlers
		private void HandlePuzzleCompletedEvent(IPuzzle puzzle)
		{
			if (puzzle.PuzzleID == _puzzleID)
			{
				EventHelper.RaiseEvent(this, OnTriggerEnterEvent, EventArgs.Empty);
				EventHelper.RaiseEvent(this, OnTriggerExitEvent, EventArgs.Empty);
			}
		}
		#endregion
	}
}
