/*
 * Enters two minimal puzzles and checks what interact and exit do to the puzzle system's active
 * puzzle. The dummy puzzle completes on one interact and teleports the hero. The empty puzzle
 * ignores interact and even a direct completion call, and leaves only through ExitPuzzle.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The dummy puzzle completes on interact and puts the hero at its completed place; the empty puzzle is only entered and left, and never completes.</summary>
public class TestPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheDummyPuzzleCompletesOnInteractAndMovesTheHero()
    {
        DummyPuzzleBehaviour puzzle = Enter(() => PuzzleHost<DummyPuzzleBehaviour>("PUZZLE_DUMMY", p =>
        {
            Transform after = new GameObject("AfterDummy").transform;
            after.position = new Vector3(3f, 0f, 4f);
            // The teleport target is placed at (3,0,4), so the hero's final position proves the
            // completion used it.
            Serialized(p, "_completedPlayerTeleportLocation", after);
        }));

        Assert.Same(puzzle.Puzzle, Game.GameState.PuzzleSystem.ActivePuzzle);
        Press(3, "PuzzleInteract");
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Null(Game.GameState.PuzzleSystem.ActivePuzzle);
        Assert.Equal(new Vector3(3f, 0f, 4f), Hero.transform.position);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void TheEmptyPuzzleNeverCompletes()
    {
        EmptyPuzzleBehaviour puzzle = Enter(() => PuzzleHost<EmptyPuzzleBehaviour>("PUZZLE_EMPTY", p => { }));

        Assert.Same(puzzle.Puzzle, Game.GameState.PuzzleSystem.ActivePuzzle);
        Press(3, "PuzzleInteract");
        // Even a direct SetCompleted call leaves the empty puzzle incomplete and still active.
        puzzle.Puzzle.SetCompleted();
        Assert.False(puzzle.Puzzle.IsCompleted);
        Assert.Same(puzzle.Puzzle, Game.GameState.PuzzleSystem.ActivePuzzle);
        Press(40, "ExitPuzzle");
        Assert.Null(Game.GameState.PuzzleSystem.ActivePuzzle);
        Assert.Empty(UnexpectedErrors());
    }
}
