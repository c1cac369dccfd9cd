using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Pivots turn their gems; the centre borrows one gem from each neighbour; solved when every pivot shows its colour.</summary>
public class GemPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TurningTheCentreHandsEachPivotItsColour()
    {
        GemPuzzlePivotpoint[] pivots = new GemPuzzlePivotpoint[4];
        GemPuzzleBehaviour puzzle = Enter(() => PuzzleHost<GemPuzzleBehaviour>("PUZZLE_GEMS", p =>
        {
            GemPuzzleCenterPivot centre = Part<MeshRenderer>("Centre").gameObject.AddComponent<GemPuzzleCenterPivot>();
            centre.HighlightMat = Mat("Highlight");
            // North, east, south, west pivots; the gem each shows towards the centre is the colour of the next pivot
            // round, which the centre's turn hands on.
            GemPuzzleGem.GemColor[] colours = { GemPuzzleGem.GemColor.Red, GemPuzzleGem.GemColor.Blue, GemPuzzleGem.GemColor.Green, GemPuzzleGem.GemColor.Yellow };
            for (int i = 0; i < 4; i++)
            {
                GemPuzzlePivotpoint pivot = pivots[i] = Part<GemPuzzlePivotpoint>("Pivot" + i);
                pivot.myRenderer = pivot.gameObject.AddComponent<MeshRenderer>();
                pivot.HighlightMat = Mat("Highlight");
                pivot.CorrectColour = colours[i];
                GemPuzzleGem[] gems = new GemPuzzleGem[4];
                for (int side = 0; side < 4; side++)
                {
                    gems[side] = Part<GemPuzzleGem>("Gem", pivot.transform);
                    gems[side].Colour = side == (i + 2) % 4 ? colours[(i + 1) % 4] : colours[i];
                }
                pivot.northGem = gems[0];
                pivot.eastGem = gems[1];
                pivot.southGem = gems[2];
                pivot.westGem = gems[3];
            }
            centre.NorthPivot = pivots[0];
            centre.EastPivot = pivots[1];
            centre.SouthPivot = pivots[2];
            centre.WestPivot = pivots[3];
            p.Pivots = new List<GemPuzzlePivotSelectable> { centre, pivots[0], pivots[1], pivots[2], pivots[3] };
        }));

        Host.Step(5);
        Assert.False(pivots[0].IsCorrect);
        Press(45, "PuzzleInteract");
        Assert.True(System.Array.TrueForAll(pivots, pivot => pivot.IsCorrect));
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
