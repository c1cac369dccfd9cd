using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Manager to report game events to telemetry.
    /// </summary>
    public interface IGameEventsReporter
    {
        /// <summary>
        /// Indicates the user has started a new gameSession.
        /// </summary>
        void StartSession();


        /// <summary>
        /// Indicates the user has paused his active gameSession.
        /// </summary>
        void PauseSession();

        /// <summary>
        /// Indicates the user has resume his paused gameSession.
        /// </summary>
        void ResumeSession();

        /// <summary>
        /// Indicates the user has ended his gameSession.
        /// </summary>
        /// <param name="exitStatus">representing the reason the gameSession ended, is returned from finalize()</param>
        void EndSession(SessionExitStatusTypes exitStatus);

        /// <summary>
        /// Indicates the user's current progress percentage in the game.
        /// </summary>
        /// <param name="percentage">indicating the percentage of game progress the user has at the time the function is called.</param>
        void SetGameProgress(float percentage);

        /// <summary>
        /// Indicates the user has started a new level.
        /// </summary>
        /// <param name="levelId">Id of the level the user has started.</param>
        void StartLevel(string levelId);

        /// <summary>
        /// Indicates the user has ended his level.
        /// </summary>
        /// <param name="levelId">Id of the level the user has ended.</param>
        void EndLevel(string levelId);

        /// <summary>
        /// Indicates the user has completed a level.
        /// </summary>
        /// <param name="levelId">Id of the level the user has completed.</param>
        void CompleteLevel(string levelId);

        /// <summary>
        /// Indicates that the user has reached a marker set in a level.
        /// </summary>
        /// <param name="markerId">Id of the episode marker the user has reached.</param>
        /// <param name="levelId">Id of the level the user has reached the marker in.</param>
        void ReachedEpisodeMarker(int markerId, string levelId);

        /// <summary>
        /// Updates the total distance the user has walked so far in the level.
        /// </summary>
        /// <param name="distanceWalked">The total distance the user has walked so far in the level.</param>
        void UpdateDistanceWalked(float distanceWalked);

        /// <summary>
        /// /Indicates the user is dead in a level for a specific reason.
        /// </summary>
        /// <param name="deathType">Type of the death the user died from.</param>
        /// <param name="levelId">Id of the level the user has died in.</param>
        void PlayerDeath(DeathTypes deathType, string levelId);

        /// <summary>
        /// Indicates the user has started an objective.
        /// </summary>
        /// <param name="objectiveId">Id of the objective the user has started.</param>
        /// <param name="levelId">Id of the level the user has started the objective in.</param>
        void StartObjective(string objectiveId, string levelId);

        /// <summary>
        /// Indicates the user has ended the attempt of the objective.
        /// </summary>
        /// <param name="objectiveId">Id of the objective the user has ended.</param>
        /// <param name="levelId">Id of the level the user has ended the objective in.</param>
        void EndObjective(string objectiveId, string levelId);

        /// <summary>
        /// Indicates the user has started a puzzle in the level.
        /// </summary>
        /// <param name="puzzleId">Id of the puzzle the user has started.</param>
        /// <param name="levelId">Id of the level the user has started the puzzle in.</param>
        void StartPuzzle(string puzzleId, string levelId);

        /// <summary>
        /// Indicates the user has ended the attempt of the puzzle.
        /// </summary>
        /// <param name="puzzleId">Id of the puzzle the user has ended.</param>
        /// <param name="levelId">Id of the level the user has ended the puzzle in.</param>
        void EndPuzzle(string puzzleId, string levelId);

        /// <summary>
        /// Indicates the user has completed the puzzle in the level.
        /// </summary>
        /// <param name="puzzleId">Id of the puzzle the user has completed.</param>
        /// <param name="levelId">Id of the level the user has completed the puzzle in.</param>
        void CompletePuzzle(string puzzleId, string levelId);

        /// <summary>
        /// Updates how many conversations the user has made.
        /// </summary>
        /// <param name="conversationId">Id of the conversations the user has made.</param>
        /// <param name="levelId">Id of the level the user has made conversations in.</param>
        void ConversationMade(int conversationId, string levelId);

        /// <summary>
        /// Indicates the user has interacted with something in the level.
        /// </summary>
        /// <param name="interactionId">Id of the interaction the user has made.</param>
        /// <param name="levelId">Id of the level the user has made the interaction in.</param>
        void Interaction(int interactionId, string levelId, InteractionType interactionType);

        /// <summary>
        /// Indicates the user has acquired an item.
        /// </summary>
        /// <param name="itemId">Id of the item the user has acquired.</param>
        /// <param name="itemTypeId">Id of the item type the user has acquired.</param>
        /// <param name="levelId">Id of the level the user has acquired the item in.</param>
        void ItemAcquired(int itemId, int itemTypeId, string levelId);

        /// <summary>
        /// Indicates the user has used an item.
        /// </summary>
        /// <param name="itemId">Id of the item the user has used.</param>
        /// <param name="itemTypeId">Id of the item type the user has used.</param>
        /// <param name="levelId">Id of the level the user has used the item in.</param>
        void ItemUsed(int itemId, int itemTypeId, string levelId);
    }
}
