/*
 * Implements IGameEventsReporter with every method left empty, so calls are accepted and dropped.
 * Once passed to GameEvents.SetGameEventsReporter, it makes HasGameEventsReporter true, so
 * GameEvents stops logging its "not set" messages.
 */
using UnityEngine;
namespace Dravotec.AV_Origin
{
	public class DummyEventsReporter : IGameEventsReporter
	{
		public void StartSession()
		{
		}

		public void PauseSession()
		{
		}

		public void ResumeSession()
		{
		}

		/// <summary>
		/// The exit status, like every other argument passed to these methods, is ignored.
		/// </summary>
		public void EndSession(SessionExitStatusTypes exitStatus)
		{
		}

		public void SetGameProgress(float percentage)
		{
		}

		public void StartLevel(string levelId)
		{
		}

		public void EndLevel(string levelId)
		{
		}

		public void CompleteLevel(string levelId)
		{
		}

		public void ReachedEpisodeMarker(int markerId, string levelId)
		{
		}

		public void UpdateDistanceWalked(float distanceWalked)
		{
		}
		public void PlayerDeath(DeathTypes deathType, string levelId)
		{
		}

		public void StartObjective(string objectiveId, string levelId)
		{
		}

		public void EndObjective(string objectiveId, string levelId)
		{
		}

		public void StartPuzzle(string puzzleId, string levelId)
		{
		}

		public void EndPuzzle(string puzzleId, string levelId)
		{
		}

		public void CompletePuzzle(string puzzleId, string levelId)
		{
		}

		public void ConversationMade(int conversationId, string levelId)
		{
		}

		/// <summary>
		/// Interaction also takes an InteractionType, in the same argument order that
		/// GameEvents.Interaction forwards.
		/// </summary>
		public void Interaction(int interactionId, string levelId, InteractionType interactionType)
		{
		}

		public void ItemAcquired(int itemId, int itemTypeId, string levelId)
		{
		}

		public void ItemUsed(int itemId, int itemTypeId, string levelId)
		{
		}
	}
}
