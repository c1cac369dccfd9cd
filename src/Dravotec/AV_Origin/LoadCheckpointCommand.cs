/*
 * Reloads the last checkpoint and then resumes play. Execute subscribes to the manager's loaded
 * event before requesting the load. The handler then either restarts the active level through
 * StartLevelCommand or moves the parent state machine to state 10. Because the handler
 * unsubscribes itself, each Execute reacts to one load.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class LoadCheckpointCommand : ICommand
	{
		private readonly AVCheckpointManager _checkpointManager;
		private readonly GameInfo _gameInfo;
		private readonly GameState _gameState;
		
		public LoadCheckpointCommand(AVCheckpointManager checkpointManager, GameInfo gameInfo, GameState gameState)
		{
			if (checkpointManager == null) {
				throw new ArgumentNullException("checkpointManager");
			}
			if (gameInfo == null) {
				throw new ArgumentNullException("gameInfo");
			}
			if (gameState == null) {
				throw new ArgumentNullException("gameState");
			}
			
			_checkpointManager = checkpointManager;
			_gameInfo = gameInfo;
			_gameState = gameState;
			
		}
		
		public void Execute()
		{
			Debug.Log(string.Format("Loading checkpoint"));
			
			if (_checkpointManager.HasLastCheckpoint) {
				// Subscribing before LoadCheckpoint means a load that completes within that call
				// is still seen.
				_checkpointManager.OnCheckpointLoaded += HandleCheckpointLoaded;
				
				_checkpointManager.LoadCheckpoint();
			}  else {
				Debug.LogError("Cannot load Checkpoint because no checkpoint has been found in the CheckpointManager");
			}
		}

		private void HandleCheckpointLoaded(object sender, EventArgs e)
		{
			_checkpointManager.OnCheckpointLoaded -= HandleCheckpointLoaded;
			
			if (_gameInfo.HasActiveLevel) {
				ICommand command = new StartLevelCommand(_gameInfo, _gameState, _gameInfo.ActiveLevelID);
				command.Execute();
			} else {
				_gameState.ParentStateMachine.SetState(10);
			}
		}
	}
}
