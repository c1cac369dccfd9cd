/*
 * Turns game state changes into GameEvents reports. The constructor waits for gameplay to start,
 * caches the game state, behaviour, levels and info, and then listens for loading done and game
 * stopped. Loading done hooks the in-game menu, puzzle and objective events and reports the
 * session and level start. Game stopped unhooks those handlers and reports the level end.
 */
using System;

namespace Dravotec.AV_Origin
{
	public class GameEventListener : IDisposable
	{
		private GameState gameState;
		private GameInfo gameInfo;
		private GameBehaviour gameBehaviour;
		private LevelsBehaviour levelBehaviour;
		private PuzzleSystem puzzleSystem;
		private IPuzzle currentPuzzle;
		private ObjectiveSystem objectiveSystem;

		public GameEventListener()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				this.gameState = gameState;
				this.gameBehaviour = gameState.GameBehaviour;
				this.levelBehaviour = gameBehaviour.levelsBehaviour;
				this.gameInfo = gameBehaviour.GameInfo;

				SubscribeToEvents();
			});
		}

		/// <summary>
		/// Removes only the two game state handlers; OnGameStopped removes the menu, puzzle and
		/// objective handlers.
		/// </summary>
		public void Dispose()
		{
			if (gameState != null)
			{
				gameState.doneLoadingEvent -= OnGameStarted;
				gameState.gameStoppedEvent -= OnGameStopped;
			}
		}

		public void AddLevelCompletion(int levelID)
		{
			// levelID is an index into the levels behaviour, while the report uses that level's
			// own LevelID string.
			GameEvents.CompleteLevel(levelBehaviour.GetLevel(levelID).LevelID);

			// Mapped directly to the level
			float progress = ((levelID + 1) / (float)levelBehaviour.NumberOfLevels) * 100;
			// Progress counts levels up to and including this one: levelID 2 of 5 levels gives (3
			// / 5) * 100 = 60. The float cast keeps 3 / 5 from becoming 0.
			GameEvents.SetGameProgress(progress);
		}

		private void SubscribeToEvents()
		{
			gameState.doneLoadingEvent += OnGameStarted;
			gameState.gameStoppedEvent += OnGameStopped;
		}

		private void OnGameStarted(State state)
		{
			gameState.InGamePlayingState.OnInGameMenuOpenedEvent += OnInGameMenuOpen;
			gameState.GameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameResumeEvent += OnInGameMenuResume;
			gameState.GameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameQuitEvent += OnInGameMenuQuit;

			// Puzzle system
			puzzleSystem = gameState.PuzzleSystem;
			puzzleSystem.OnActivePuzzleChangedEvent += OnActivePuzzleChanged;

			// Objective system
			objectiveSystem = gameState.ObjectiveSystem;
			objectiveSystem.OnObjectiveAddedEvent += OnObjectiveAdd;
			objectiveSystem.OnObjectiveRemoveEvent += OnObjectiveRemove;

			GameEvents.StartSession();
			GameEvents.StartLevel(gameInfo.ActiveLevelID);
		}

		private void OnGameStopped(object sender, EventArgs e)
		{
			gameState.InGamePlayingState.OnInGameMenuOpenedEvent -= OnInGameMenuOpen;
			gameState.GameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameResumeEvent -= OnInGameMenuResume;
			gameState.GameplayBehaviour.inGameMenuMainWindowBehaviour.OnGameQuitEvent -= OnInGameMenuQuit;

			// Puzzle system
			puzzleSystem.OnActivePuzzleChangedEvent -= OnActivePuzzleChanged;

			// Objective system
			objectiveSystem.OnObjectiveAddedEvent -= OnObjectiveAdd;
			objectiveSystem.OnObjectiveRemoveEvent -= OnObjectiveRemove;

			GameEvents.EndLevel(gameInfo.ActiveLevelID);
		}

		private void OnInGameMenuOpen(object sender, EventArgs e)
		{
			GameEvents.PauseSession();
		}

		private void OnInGameMenuResume(object sender, EventArgs e)
		{
			GameEvents.ResumeSession();
		}

		private void OnInGameMenuQuit(object sender, EventArgs e)
		{
			GameEvents.EndLevel(gameInfo.ActiveLevelID);
			// Quitting from the menu reports both the level end and a user exit for the session.
			GameEvents.EndSession(SessionExitStatusTypes.UserExit);
		}

		private void OnActivePuzzleChanged(object sender, EventArgs e)
		{
			// A non-null active puzzle is remembered so that its ID is still known when the active
			// puzzle later becomes null.
			if (puzzleSystem.ActivePuzzle != null)
			{
				currentPuzzle = puzzleSystem.ActivePuzzle;
				GameEvents.StartPuzzle(currentPuzzle.PuzzleID, gameInfo.ActiveLevelID);
				return;
			}

			// The null branch relies on currentPuzzle being set by an earlier non-null change;
			// completion is reported before the end.
			if (currentPuzzle.IsCompleted)
			{
				GameEvents.CompletePuzzle(currentPuzzle.PuzzleID, gameInfo.ActiveLevelID);
			}

			GameEvents.EndPuzzle(currentPuzzle.PuzzleID, gameInfo.ActiveLevelID);

			currentPuzzle = null;
		}

		private void OnObjectiveAdd(object sender)
		{
			ObjectiveModel objectiveModel = sender as ObjectiveModel;

			// Each added objective is watched for a change in its completed state; the first
			// change reports the end and detaches the handler.
			objectiveModel.OnCompletedStateChangedEvent += OnObjectiveComplete;
			GameEvents.StartObjective(objectiveModel.ID, gameInfo.ActiveLevelID);
		}

		private void OnObjectiveRemove(object sender)
		{
			ObjectiveModel objectiveModel = sender as ObjectiveModel;

			// Removing an objective detaches the handler without reporting an end.
			objectiveModel.OnCompletedStateChangedEvent -= OnObjectiveComplete;
		}

		private void OnObjectiveComplete(object sender)
		{
			ObjectiveModel objectiveModel = sender as ObjectiveModel;
			objectiveModel.OnCompletedStateChangedEvent -= OnObjectiveComplete;

			GameEvents.EndObjective(objectiveModel.ID, gameInfo.ActiveLevelID);
		}
	}
}
