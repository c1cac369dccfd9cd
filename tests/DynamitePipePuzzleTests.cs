using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// On the grid of four rows of six, the selection skips a row of fixed pipes; pipe pieces are turned and the handle
/// is pulled to check them; a wrong pull leaves the puzzle open, a right one solves it, once, with its solve clip,
/// however often the puzzle was entered.
/// </summary>
public class DynamitePipePuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheHandleIsPulledOnceThePipeIsStraight()
    {
        DynamitePipe pipe = null;
        List<DynamitePipeSelectable> grid = null;
        AudioSource audio = null;
        DynamitePipePuzzleBehaviour puzzle = Enter(() => PuzzleHost<DynamitePipePuzzleBehaviour>("PUZZLE_PIPES", p =>
        {
            DyanmitePipeHandle handle = Part<DyanmitePipeHandle>("Handle");
            List<DynamitePipeSelectable> pipes = new List<DynamitePipeSelectable>();
            for (int i = 0; i < 24; i++)
            {
                DynamitePipe piece = Part<MeshRenderer>("Pipe" + i).gameObject.AddComponent<DynamitePipe>();
                piece.Rotatable = piece.Twoway = i == 1;
                piece.Fourway = i != 1;
                piece.openEnds = i == 1 ? new List<int> { 1, 0, 1, 0 } : new List<int> { 1, 1, 1, 1 };
                piece.StandardMat = Mat("Standard");
                piece.HighlightMat = Mat("Highlight");
                piece.Handle = handle;
                pipes.Add(piece);
            }
            pipe = (DynamitePipe)pipes[1];
            grid = pipes;
            handle.pipes = pipes;
            p.pipes = pipes;
            p.handle = handle;
            audio = handle.gameObject.AddComponent<AudioSource>();
            Serialized(p, "audioSource", audio);
            foreach (string clip in new[] { "selectPipeAudio", "rotatePipeAudio", "pullHandleAudio" }) Serialized(p, clip, new AudioClip(clip, 0.1f));
            Serialized(p, "solvePuzzleAudio", new AudioClip("Solve", 10f));
        }));
        DynamitePipePuzzle pipes = (DynamitePipePuzzle)puzzle.Puzzle;
        int solved = 0, exits = 0;
        pipes.OnPuzzleSolve += (sender, e) => solved++;
        pipes.OnExitedPuzzle += (sender, e) => exits++;

        Press(5, "PuzzleDown");
        Assert.StartsWith("Highlight", ((DynamitePipe)grid[13]).myRenderer.material.name);
        Press(5, "PuzzleDown", "PuzzleUp");
        Press(30, "ExitPuzzle", "Interact");
        exits = 0;
        if (pipe.PipeState % 2 == 0) Press(20, "PuzzleInteract");
        Press(140, "PuzzleInteractAlt");
        Assert.False(puzzle.Puzzle.IsCompleted);

        Press(20, "PuzzleInteract");
        Press(30, "PuzzleInteractAlt");
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Equal(1, solved);
        Assert.Equal(1, exits);
        Assert.True(audio.isPlaying);
        Assert.Empty(UnexpectedErrors());
    }
}
