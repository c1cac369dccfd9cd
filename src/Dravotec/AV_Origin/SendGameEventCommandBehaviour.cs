/*
 * Inspector-configured command that, when executed, sends one GameEvents report chosen by
 * gameEventType. Only the fields that report takes are read; the rest are ignored. GameEvents logs
 * instead of failing when no reporter is set, so executing this without a reporter does not throw.
 */
using System;

namespace Dravotec.AV_Origin
{
	public class SendGameEventCommandBehaviour : CommandBehaviour
	{
		/// <summary>
		/// Selects the switch case in DoExecute, and so which of the fields below are used.
		/// </summary>
		public GameEventTypes gameEventType;

		public SessionExitStatusTypes sessionExitStatusTypes;

		public float percentage;
		/// <summary>
		/// Used by most cases, since most reports are tied to a level.
		/// </summary>
		public string levelId;

		/// <summary>
		/// Each group below feeds only the reports named after it; for example, puzzleId feeds the
		/// three puzzle reports.
		/// </summary>
		public int markerId;

		public float distanceWalked;

		public DeathTypes deathType;

		public string objectiveId;

		public string puzzleId;

		public int conversationId;

		public int interactionId;
		public InteractionType interactionType;

		public int itemId;
		public int itemTypeId;

		protected override void DoExecute()
		{
			switch (gameEventType)
			{
				case GameEventTypes.StartSession:
					GameEvents.StartSession();
					break;

				case GameEventTypes.PauseSession:
					GameEvents.PauseSession();
					break;

				case GameEventTypes.ResumeSession:
					GameEvents.ResumeSession();
					break;

				case GameEventTypes.EndSession:
					GameEvents.EndSession(sessionExitStatusTypes);
					break;

				case GameEventTypes.SetGameProgress:
					GameEvents.SetGameProgress(percentage);
					break;

				case GameEventTypes.StartLevel:
					GameEvents.StartLevel(levelId);
					break;

				case GameEventTypes.EndLevel:
					GameEvents.EndLevel(levelId);
					break;

				case GameEventTypes.CompleteLevel:
					GameEvents.CompleteLevel(levelId);
					break;

				case GameEventTypes.ReachedEpisodeMarker:
					GameEvents.ReachedEpisodeMarker(markerId, levelId);
					break;
					
				case GameEventTypes.UpdateDistanceWalked:
					GameEvents.UpdateDistanceWalked(distanceWalked);
					break;

				case GameEventTypes.PlayerDeath:
					GameEvents.PlayerDeath(deathType, levelId);
					break;

				case GameEventTypes.StartObjective:
					GameEvents.StartObjective(objectiveId, levelId);
					break;

				case GameEventTypes.EndObjective:
					GameEvents.EndObjective(objectiveId, levelId);
					break;

				case GameEventTypes.StartPuzzle:
					GameEvents.StartPuzzle(puzzleId, levelId);
					break;

				case GameEventTypes.EndPuzzle:
					GameEvents.EndPuzzle(puzzleId, levelId);
					break;

				case GameEventTypes.CompletePuzzle:
					GameEvents.CompletePuzzle(puzzleId, levelId);
					break;

				case GameEventTypes.ConversationMade:
					GameEvents.ConversationMade(conversationId, levelId);
					break;

				case GameEventTypes.Interaction:
					GameEvents.Interaction(interactionId, levelId, interactionType);
					break;

				case GameEventTypes.ItemAcquired:
					GameEvents.ItemAcquired(itemId, itemTypeId, levelId);
					break;

				case GameEventTypes.ItemUsed:
					GameEvents.ItemUsed(itemId, itemTypeId, levelId);
					break;
				
				default:
					// Enum values without a case land here, so a new GameEventTypes member needs a
					// case added as well.
					throw new NotImplementedException("GameEventType not implemented: " + gameEventType);
			}
		}
	}
}
