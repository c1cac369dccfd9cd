/*
 * Lists the kinds of game event; each member has the same name as a method on IGameEventsReporter,
 * so one value can stand for one kind of report.
 */
namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Types representing all the events in the game.
    /// </summary>
    public enum GameEventTypes
    {
        /// <summary>
        /// Values are implicit and count up from zero in declaration order, so inserting a member
        /// renumbers every member after it.
        /// </summary>
        StartSession,
        PauseSession,
        ResumeSession,
        EndSession,
        SetGameProgress,
        StartLevel,
        EndLevel,
        CompleteLevel,
        ReachedEpisodeMarker,
        UpdateDistanceWalked,
        PlayerDeath,
        StartObjective,
        EndObjective,
        StartPuzzle,
        EndPuzzle,
        CompletePuzzle,
        ConversationMade,
        Interaction,
        ItemAcquired,
        ItemUsed
    }
}
