/*
 * Static entry point for gameplay telemetry. Each method forwards its arguments unchanged to a
 * single shared IGameEventsReporter; when none is set, it writes a Debug.Log line naming the
 * method instead of failing. SetGameEventsReporter installs a reporter and UnsetGameEventsReporter
 * clears it. Every caller sees the same reporter because it is held in a static field.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class GameEvents : MonoBehaviour
	{
		/// <summary>
		/// One reporter for the whole process; each Set call replaces it and Unset makes it null.
		/// </summary>
		private static IGameEventsReporter gameEventsReporter;

		public static bool HasGameEventsReporter
		{
			get { return gameEventsReporter != null; }
		}

		public static void SetGameEventsReporter(IGameEventsReporter gameEventsReporter)
		{
			// Null is rejected here; UnsetGameEventsReporter is the way to clear the reporter.
			if (gameEventsReporter == null)
				throw new ArgumentNullException("gameEventsReporter");

			// The class name is needed because the parameter shares the field's name.
			GameEvents.gameEventsReporter = gameEventsReporter;
		}

		public static void UnsetGameEventsReporter()
		{
			// After this, every call logs instead of reporting.
			gameEventsReporter = null;
		}

		/// <summary>
		/// Called by GameEventListener when loading finishes, and by SendGameEventCommandBehaviour.
		/// </summary>
		public static void StartSession()
		{
			if (HasGameEventsReporter)
				gameEventsReporter.StartSession();
			else
				Debug.Log("[GameEvents.StartSession] GameEventReporter not set");
		}

		/// <summary>
		/// GameEventListener calls this when the in-game menu opens.
		/// </summary>
		public static void PauseSession()
		{
			if (HasGameEventsReporter)
				gameEventsReporter.PauseSession();
			else
				Debug.Log("[GameEvents.PauseSession] GameEventReporter not set");
		}

		/// <summary>
		/// GameEventListener calls this when the in-game menu resumes the game.
		/// </summary>
		public static void ResumeSession()
		{
			if (HasGameEventsReporter)
				gameEventsReporter.ResumeSession();
			else
				Debug.Log("[GameEvents.ResumeSession] GameEventReporter not set");
		}

		/// <summary>
		/// GameEventListener passes UserExit when the player quits from the in-game menu.
		/// </summary>
		public static void EndSession(SessionExitStatusTypes exitStatus)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.EndSession(exitStatus);
			else
				Debug.Log("[GameEvents.EndSession] GameEventReporter not set");
		}

		/// <summary>
		/// The value is forwarded unchecked; GameEventListener's AddLevelCompletion sends
		/// percentages such as 60.
		/// </summary>
		public static void SetGameProgress(float percentage)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.SetGameProgress(percentage);
			else
				Debug.Log("[GameEvents.SetGameProgress] GameEventReporter not set");
		}

		public static void StartLevel(string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.StartLevel(levelId);
			else
				Debug.Log("[GameEvents.StartLevel] GameEventReporter not set");
		}

		/// <summary>
		/// GameEventListener reports a level end both when the game stops and when the player quits
		/// from the menu.
		/// </summary>
		public static void EndLevel(string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.EndLevel(levelId);
			else
				Debug.Log("[GameEvents.EndLevel] GameEventReporter not set");
		}

		/// <summary>
		/// Reached through LevelCompletedGameEventCommand and GameEventListener.AddLevelCompletion,
		/// which follows it with a progress update.
		/// </summary>
		public static void CompleteLevel(string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.CompleteLevel(levelId);
			else
				Debug.Log("[GameEvents.CompleteLevel] GameEventReporter not set");
		}

		public static void ReachedEpisodeMarker(int markerId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.ReachedEpisodeMarker(markerId, levelId);
			else
				Debug.Log("[GameEvents.ReachedEpisodeMarker] GameEventReporter not set");
		}

		public static void UpdateDistanceWalked(float distanceWalked)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.UpdateDistanceWalked(distanceWalked);
			else
				Debug.Log("[GameEvents.UpdateDistanceWalked] GameEventReporter not set");
		}

		public static void PlayerDeath(DeathTypes deathType, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.PlayerDeath(deathType, levelId);
			else
				Debug.Log("[GameEvents.PlayerDeath] GameEventReporter not set");
		}

		/// <summary>
		/// GameEventListener reports an objective start when an objective is added, and its end on
		/// the first change in its completed state.
		/// </summary>
		public static void StartObjective(string objectiveId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.StartObjective(objectiveId, levelId);
			else
				Debug.Log("[GameEvents.StartObjective] GameEventReporter not set");
		}

		public static void EndObjective(string objectiveId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.EndObjective(objectiveId, levelId);
			else
				Debug.Log("[GameEvents.EndObjective] GameEventReporter not set");
		}

		/// <summary>
		/// GameEventListener reports a puzzle start when the active puzzle becomes non-null. When
		/// it becomes null, it reports the end, preceded by CompletePuzzle if the puzzle was
		/// completed.
		/// </summary>
		public static void StartPuzzle(string puzzleId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.StartPuzzle(puzzleId, levelId);
			else
				Debug.Log("[GameEvents.StartPuzzle] GameEventReporter not set");
		}

		public static void EndPuzzle(string puzzleId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.EndPuzzle(puzzleId, levelId);
			else
				Debug.Log("[GameEvents.EndPuzzle] GameEventReporter not set");
		}

		public static void CompletePuzzle(string puzzleId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.CompletePuzzle(puzzleId, levelId);
			else
				Debug.Log("[GameEvents.CompletePuzzle] GameEventReporter not set");
		}

		/// <summary>
		/// This method and the remaining ones are reached through SendGameEventCommandBehaviour,
		/// which supplies the IDs from its inspector fields.
		/// </summary>
		public static void ConversationMade(int conversationId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.ConversationMade(conversationId, levelId);
			else
				Debug.Log("[GameEvents.ConversationMade] GameEventReporter not set");
		}

		public static void Interaction(int interactionId, string levelId, InteractionType interactionType)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.Interaction(interactionId, levelId, interactionType);
			else
				Debug.Log("[GameEvents.Interaction] GameEventReporter not set");
		}

		public static void ItemAcquired(int itemId, int itemTypeId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.ItemAcquired(itemId, itemTypeId, levelId);
			else
				Debug.Log("[GameEvents.ItemAcquired] GameEventReporter not set");
		}

		public static void ItemUsed(int itemId, int itemTypeId, string levelId)
		{
			if (HasGameEventsReporter)
				gameEventsReporter.ItemUsed(itemId, itemTypeId, levelId);
			else
				Debug.Log("[GameEvents.ItemUsed] GameEventReporter not set");
		}
	}
}
