using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// The puzzle framework through the game's own path: the hero interacts with an InteractableStartPuzzleBehaviour,
/// the puzzle is entered with its camera and takes puzzle input, ExitPuzzle leaves it, completion passes the condition,
/// fires the trigger and is saved at the next checkpoint, and a checkpoint load brings it back. The level's
/// InPuzzleFadeRenderersBehaviour hides its renderers while the puzzle is entered.
/// </summary>
public class PuzzleFrameworkTests : PuzzleLevel
{
    DummyPuzzleBehaviour puzzle;
    PuzzleCompletedConditionBehaviour completed;
    int triggered;
    Renderer faded;

    /// <summary>A dummy puzzle that moves the hero into a checkpoint when completed; its condition and trigger.</summary>
    void BuildLevel()
    {
        Transform checkpoint = Start.GameScenes.Checkpoint("CHECKPOINT_PUZZLE", new Vector3(0f, 0f, 10f), new Vector3(0f, 0f, 10f)).transform;
        puzzle = PuzzleHost<DummyPuzzleBehaviour>("PUZZLE_DUMMY", p => Serialized(p, "_completedPlayerTeleportLocation", checkpoint));
        completed = new GameObject("Completed").AddComponent<PuzzleCompletedConditionBehaviour>();
        Serialized(completed, "_puzzleID", "PUZZLE_DUMMY");
        PuzzleCompletedTriggerBehaviour completedTrigger = new GameObject("CompletedTrigger").AddComponent<PuzzleCompletedTriggerBehaviour>();
        Serialized(completedTrigger, "_puzzleID", "PUZZLE_DUMMY");
        completedTrigger.OnTriggerEnterEvent += (sender, e) => triggered++;
        InPuzzleFadeRenderersBehaviour fade = Part<BoxCollider>("Tree").gameObject.AddComponent<InPuzzleFadeRenderersBehaviour>();
        fade.transform.position = new Vector3(0f, 0f, -20f);
        Serialized(fade, "_visibleConditions", new Condition[0]);
        faded = Part<MeshRenderer>("Leaves", fade.transform);
    }

    [Fact]
    public void APuzzleIsEnteredLeftCompletedAndKeptAtTheCheckpoint()
    {
        Enter(() => { BuildLevel(); return puzzle; });
        GameState game = Game.GameState;
        Host.Step(45);

        Assert.Same(puzzle.Puzzle, game.PuzzleSystem.ActivePuzzle);
        Assert.True(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        Assert.Equal(new Vector3(0f, 1.5f, 2f), Camera.main.transform.position);
        Assert.False(faded.enabled);

        Press(45, "ExitPuzzle");
        Assert.Null(game.PuzzleSystem.ActivePuzzle);
        Assert.False(game.GameplayBehaviour.playerController.IsPlayerInputBlocked);
        Assert.NotEqual(new Vector3(0f, 1.5f, 2f), Camera.main.transform.position);
        Assert.True(faded.enabled);
        Press(5, "PuzzleInteract");
        Assert.False(puzzle.Puzzle.IsCompleted);

        Press(5, "Interact", "PuzzleInteract");
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.True(completed.Passes);
        Assert.Equal(1, triggered);
        Assert.Null(game.PuzzleSystem.ActivePuzzle);
        Host.Step(5);
        Assert.True(game.TriggerSystem.IsKeySet("CHECKPOINT_PUZZLE"));

        DummyPuzzleBehaviour before = puzzle;
        new LoadCheckpointCommand(Game.CheckpointManager, game.GameInfo, game).Execute();
        RunUntil(() => puzzle != before && game.IsLoaded);
        Host.Step(5);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.True(completed.Passes);
        Assert.Equal(1, triggered);
        Assert.Empty(UnexpectedErrors());
    }
}
