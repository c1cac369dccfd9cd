/*
 * Checks that gameplay reaches a test reporter through GameEvents, recording each call in a list
 * of strings. The session test sets the reporter after the title screen so the session start is
 * caught. It then walks through pause and resume and ends the level by running the load-next-level
 * command. The Xbox test installs the Xbox One achievement manager with a marker map and spins
 * globes.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The gameplay events (session, level start, pause, resume, completion and progress, level end) reach the reporter that a caller set on GameEvents; with the Xbox One achievement manager an unlock reaches it as an episode marker of the active level.</summary>
public class GameEventsTests : GameStart
{
    /// <summary>A caller's telemetry reporter: it keeps what it is told.</summary>
    class Recorder : IGameEventsReporter
    {
        /// <summary>
        /// Each call is added in arrival order, so the tests compare whole sequences and ranges.
        /// </summary>
        public readonly List<string> events = new List<string>();
        public void StartSession() { events.Add("StartSession"); }
        public void PauseSession() { events.Add("PauseSession"); }
        public void ResumeSession() { events.Add("ResumeSession"); }
        public void EndSession(SessionExitStatusTypes exitStatus) { events.Add("EndSession " + exitStatus); }
        public void SetGameProgress(float percentage) { events.Add("SetGameProgress " + percentage); }
        public void StartLevel(string levelId) { events.Add("StartLevel " + levelId); }
        public void EndLevel(string levelId) { events.Add("EndLevel " + levelId); }
        public void CompleteLevel(string levelId) { events.Add("CompleteLevel " + levelId); }
        public void ReachedEpisodeMarker(int markerId, string levelId) { events.Add("ReachedEpisodeMarker " + markerId + " " + levelId); }
        public void UpdateDistanceWalked(float distanceWalked) { events.Add("UpdateDistanceWalked"); }
        public void PlayerDeath(DeathTypes deathType, string levelId) { events.Add("PlayerDeath " + deathType); }
        public void StartObjective(string objectiveId, string levelId) { events.Add("StartObjective " + objectiveId); }
        public void EndObjective(string objectiveId, string levelId) { events.Add("EndObjective " + objectiveId); }
        public void StartPuzzle(string puzzleId, string levelId) { events.Add("StartPuzzle " + puzzleId); }
        public void EndPuzzle(string puzzleId, string levelId) { events.Add("EndPuzzle " + puzzleId); }
        public void CompletePuzzle(string puzzleId, string levelId) { events.Add("CompletePuzzle " + puzzleId); }
        public void ConversationMade(int conversationId, string levelId) { events.Add("ConversationMade " + conversationId); }
        public void Interaction(int interactionId, string levelId, InteractionType interactionType) { events.Add("Interaction " + interactionId); }
        public void ItemAcquired(int itemId, int itemTypeId, string levelId) { events.Add("ItemAcquired " + itemId); }
        public void ItemUsed(int itemId, int itemTypeId, string levelId) { events.Add("ItemUsed " + itemId); }
    }

    [Fact]
    public void ASessionInTheLevelIsReportedFromStartThroughPauseToCompletion()
    {
        Recorder reporter = new Recorder();
        // With a single level, completing it finishes the game, which is why the expected progress
        // is 100.
        OnlyTheFirstLevel();
        Launch();
        RunToTitle();
        // The reporter is set before Submit, so the session start and level start of the new game
        // are recorded.
        GameEvents.SetGameEventsReporter(reporter);
        Submit();
        RunUntil(() => Game.GameState.IsLoaded);
        string level = Start.GameScenes.FirstLevel;
        Assert.Equal(new[] { "StartSession", "StartLevel " + level }, reporter.events);

        Host.Step(60);
        Host.Press("OpenIngameMenu");
        Host.Step(30);
        Submit();
        Host.Step(30);
        // Entries 0 and 1 were checked above; GetRange(2, Count - 2) takes everything after them,
        // which must be exactly pause then resume.
        Assert.Equal(new[] { "PauseSession", "ResumeSession" }, reporter.events.GetRange(2, reporter.events.Count - 2));

        LoadNextLevelCommandBehaviour levelEnd = Place<LoadNextLevelCommandBehaviour>("LevelEnd");
        Host.Step();
        levelEnd.Execute();
        // The first four entries are the session, level start, pause and resume, so a count above
        // 4 means the level end has reported.
        RunUntil(() => reporter.events.Count > 4);
        Assert.Equal(new[] { "CompleteLevel " + level, "SetGameProgress 100" }, reporter.events.GetRange(4, reporter.events.Count - 4));
    }

    [Fact]
    public void OnXboxAnUnlockedAchievementIsReportedAsAnEpisodeMarkerOfTheActiveLevel()
    {
        Recorder reporter = new Recorder();
        GameState game = StartNewGame();
        GameEvents.SetGameEventsReporter(reporter);
        // The map sends achievement ACH_END to marker 7 and ACH_GLOBE to marker 3.
        TextAsset markers = new TextAsset(System.Text.Encoding.UTF8.GetBytes("{\"markerIdMappings\":[{\"achievementId\":\"ACH_END\",\"markerId\":7},{\"achievementId\":\"ACH_GLOBE\",\"markerId\":3}]}"));
        Dravotec.Achievements.Achievements.SetAchievementManager(new Dravotec.Achievements.XboxOneAVAchievementManager(game.GameInfo, markers));

        // The test expects these three spins together to unlock the globe achievement, reported
        // once as marker 3 with the active level's id.
        foreach (int globe in new[] { 1, 2, 3 })
            new SpinGlobeAchievementProgressCommand(globe, Game.AchievementProgressSerializer).Execute();

        Assert.Equal(new[] { "ReachedEpisodeMarker 3 " + Start.GameScenes.FirstLevel }, reporter.events);
    }
}
