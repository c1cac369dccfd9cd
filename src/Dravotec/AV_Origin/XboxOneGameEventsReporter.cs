using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class XboxOneGameEventsReporter : IDisposable, IGameEventsReporter
	{
		public XboxOneSystemsManager xboxOneSystemsManager;

		string currentUserId = string.Empty;
		public string CurrentUserId
		{
			get
			{ return currentUserId; }
			private set
			{
				currentUserId = value;
			}
		}

		Guid contextSessionGuid = Guid.NewGuid();
		public Guid ContextSessionGuid
		{
			get
			{ return contextSessionGuid; }
		}

		public XboxOneGameEventsReporter(XboxOneSystemsManager xboxOneSystemsManager)
		{
			if (xboxOneSystemsManager == null)
				throw new ArgumentNullException("xboxOneSystemsManager");

			this.xboxOneSystemsManager = xboxOneSystemsManager;

			xboxOneSystemsManager.ActiveUserChangedEvent += HandleActiveUserChangedEvent;
			CurrentUserId = xboxOneSystemsManager.ActiveUserUID;
			Debug.Log("[XboxOneGameEventsReporter.Awake] CurrentUserId = " + CurrentUserId);
		}

		public void Dispose() 
		{
			xboxOneSystemsManager.ActiveUserChangedEvent -= HandleActiveUserChangedEvent;
		}

		void HandleActiveUserChangedEvent (object sender, EventArgs e)
		{
			CurrentUserId = xboxOneSystemsManager.ActiveUserUID;
			Debug.Log("[XboxOneGameEventsReporter.HandleActiveUserChangedEvent] CurrentUserId = " + CurrentUserId);		
		}

		public void NewSession() 
		{
			contextSessionGuid = Guid.NewGuid();

		}

		bool CheckContexts(string call)
		{
			if (string.IsNullOrEmpty(CurrentUserId))
			{
				Debug.LogWarning("Failed to call " + call + ". CurrentUserId == null");
				return false;
			}

			return true;
		}


		//session calls

		public void StartSession() 
		{
			if (!CheckContexts("StartSession"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendPlayerSessionStart(CurrentUserId, ref contextSessionGuid, string.Empty, 0, 0);
#endif

		}

		public void PauseSession() 
		{
			if (!CheckContexts("PauseSession"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendPlayerSessionPause(CurrentUserId, ref contextSessionGuid, string.Empty);
#endif
		}

		public void ResumeSession() 
		{
			if (!CheckContexts("ResumeSession"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendPlayerSessionResume(CurrentUserId, ref contextSessionGuid, string.Empty, 0, 0);
#endif
		}

		public void EndSession(SessionExitStatusTypes exitStatus) 
		{
			if (!CheckContexts("EndSession"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendPlayerSessionEnd(CurrentUserId, ref contextSessionGuid, 0, string.Empty, 0, (int)exitStatus);
#endif
		}

		//level calls

		public void StartLevel (string levelId)
		{
			if (!CheckContexts("StartLevel"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendLevelStarted(CurrentUserId, ref contextSessionGuid, levelId);
#endif
		}

		public void EndLevel (string levelId)
		{
			if (!CheckContexts("EndLevel"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendLevelStarted(CurrentUserId, ref contextSessionGuid, levelId);
#endif
		}

		public void CompleteLevel (string levelId)
		{
			if (!CheckContexts("CompleteLevel"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendLevelCompleted(CurrentUserId, ref contextSessionGuid, levelId);
#endif
		}

		public void SetGameProgress (float percentage)
		{
			if (!CheckContexts("SetGameProgress"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendGameProgress(CurrentUserId, ref contextSessionGuid, percentage);
#endif
		}

		public void UpdateDistanceWalked (float distanceWalked)
		{
			if (!CheckContexts("UpdateDistanceWalked"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendDistanceWalked(CurrentUserId, ref contextSessionGuid, distanceWalked);
#endif
		}

		public void ReachedEpisodeMarker (int markerId, string levelId)
		{
			if (!CheckContexts("ReachedEpisodeMarker"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendEpisodeMarker(CurrentUserId, ref contextSessionGuid, markerId, levelId);
#endif
		}

		//player calls
		public void PlayerDeath (DeathTypes deathType, string levelId)
		{
			if (!CheckContexts("PlayerDeath"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendPlayerDeath(CurrentUserId, ref contextSessionGuid, (int)deathType, levelId);
#endif
		}

		//objective calls

		public void StartObjective (string objectiveId, string levelId)
		{
			if (!CheckContexts("StartObjective"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendObjectiveStart(CurrentUserId, ref contextSessionGuid, 0, string.Empty, 0, 0, objectiveId, levelId);
#endif
		}

		public void EndObjective (string objectiveId, string levelId)
		{
			if (!CheckContexts("EndObjective"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendObjectiveEnd(CurrentUserId, ref contextSessionGuid, 0, string.Empty, 0, 0, objectiveId, levelId);
#endif
		}

		//puzzle events

		public void StartPuzzle (string puzzleId, string levelId)
		{
			if (!CheckContexts("StartPuzzle"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendPuzzleStart(CurrentUserId, ref contextSessionGuid, puzzleId, levelId);
#endif
		}

		public void EndPuzzle (string puzzleId, string levelId)
		{
			if (!CheckContexts("EndPuzzle"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendPuzzleEnd(CurrentUserId, ref contextSessionGuid, puzzleId, levelId);
#endif
		}

		public void CompletePuzzle (string puzzleId, string levelId)
		{
			if (!CheckContexts("CompletePuzzle"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendPuzzleCompleted(CurrentUserId, ref contextSessionGuid, puzzleId, levelId);
#endif
		}

		//conversation events

		public void ConversationMade (int conversationId, string levelId)
		{
			if (!CheckContexts("ConversationMade"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendConversationsMade(CurrentUserId, ref contextSessionGuid, levelId, conversationId);
#endif
		}

		//interaction events

		public void Interaction (int interactionId, string levelId, InteractionType interactionType)
		{
			if (!CheckContexts("Interaction"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendInteraction(CurrentUserId, ref contextSessionGuid, interactionId, (int)interactionType, levelId);
#endif
		}

		//item events

		public void ItemAcquired (int itemId, int itemTypeId, string levelId)
		{
			if (!CheckContexts("ItemAcquired"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendItemAcquired(CurrentUserId, ref contextSessionGuid, itemId, itemTypeId, levelId);
#endif
		}

		public void ItemUsed (int itemId, int itemTypeId, string levelId)
		{
			if (!CheckContexts("ItemUsed"))
				return;
#if(UNITY_XBOXONE  || UNITY_GAMECORE)
			DataPlatform.Events.SendItemUsed(CurrentUserId, ref contextSessionGuid, itemId, itemTypeId, levelId);
#endif
		}
	}
}
