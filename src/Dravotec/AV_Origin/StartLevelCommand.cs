using System;
using System.Collections;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Used to start a level immediately.
	/// </summary>
	public class StartLevelCommand : ICommand
	{
		private GameInfo _gameInfo;
		private GameState _gameState;
		
		private string _levelID;

		public StartLevelCommand(GameInfo gameInfo, GameState gameState, string levelID)
		{
			if (gameInfo == null) {
				throw new ArgumentNullException("gameInfo");
			}
			
			if (gameState == null) {
				throw new ArgumentNullException("gameState");
			}
			
			if (string.IsNullOrEmpty(levelID)) {
				throw new ArgumentNullException("levelID");
			}

			_gameInfo = gameInfo;
			_gameState = gameState;
			
			_levelID = levelID;
		}
		
		public void Execute()
		{
			// The constructor already rejects a null gameInfo, so this check always passes.
			if (_gameInfo != null) {
				Debug.Log(string.Format("Executing StartLevelCommand, starting level: {0}", _levelID));
				// The active level is set before any state change, so the gameplay state sees the
				// new level when it enters.
				_gameInfo.SetActiveLevel(_levelID);
				
				// Only restart game gameplay state if player tries to restart same level.
				if (_gameState.ParentStateMachine.CurrentState.ID == _gameState.ID) {
					// Do not restart level when world is not yet properly loaded. This is important
					// in case when Level starts during loading of world. 
					if (_gameState.IsLoaded) {
						// State 50 is set first, so re-entering the same gameplay state actually
						// leaves it and enters it again.
						_gameState.ParentStateMachine.SetState(50);
						GameBehaviour.GetGameBehaviour().StartCoroutine(DelayedStartLevel());
					}
				} else {
					// When coming from a different state, switching straight to gameplay starts
					// the level.
					_gameState.ParentStateMachine.SetState(_gameState.ID);
				}
			}
		}
		
		private IEnumerator DelayedStartLevel()
		{
			// Wait one frame to achieve that OnGameStateFixedUpdate isn't executed before OnGameStateUpdate
			yield return null;
			
			_gameState.ParentStateMachine.SetState(_gameState.ID);
		}
	}
}
