/*
 * Drives the math grid puzzle through pressed inputs and checks each tile's confirmed flag, the
 * material it shows and whether the puzzle is completed. Tiles 1 and 6 are set as the diamond
 * answers, so completion needs exactly those two marked.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Interact marks or unmarks the selected tile of the 2×4 grid; the grid is solved when exactly the diamond tiles are marked.</summary>
public class MathPuzzleTests : PuzzleLevel
{
    [Fact]
    public void MarkingTheDiamondTilesSolvesTheGrid()
    {
        MathDiamondSlot[] tiles = new MathDiamondSlot[8];
        MathPuzzlebehaviour puzzle = Enter(() => PuzzleHost<MathPuzzlebehaviour>("PUZZLE_MATH", p =>
        {
            p.Slots = new List<MathDiamondSelectable>();
            for (int i = 0; i < 8; i++)
            {
                tiles[i] = Part<MeshRenderer>("Tile" + i).gameObject.AddComponent<MathDiamondSlot>();
                tiles[i].StandardMat = Mat("Standard");
                tiles[i].Highlightmat = Mat("Highlight");
                tiles[i].ConfirmedMat = Mat("Confirmed");
                tiles[i].ConfirmedHighlightMat = Mat("ConfirmedHighlight");
                p.Slots.Add(tiles[i]);
            }
            tiles[1].answerisDiamond = true;
            tiles[6].answerisDiamond = true;
        }));

        // Interact, move right, interact marks tiles 0 and 1; tile 0 is not a diamond, so the grid
        // stays unsolved.
        Press(3, "PuzzleInteract", "PuzzleRight", "PuzzleInteract");
        Assert.True(tiles[0].IsConfirmed);
        Assert.StartsWith("Confirmed", tiles[0].GetComponent<Renderer>().sharedMaterials[0].name);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // Moving left and interacting unmarks tile 0; right, down, right from there lands on tile
        // 6 (1, then 5, then 6), which fits rows of four in index order.
        Press(3, "PuzzleLeft", "PuzzleInteract", "PuzzleRight", "PuzzleDown", "PuzzleRight", "PuzzleInteract");
        Assert.False(tiles[0].IsConfirmed);
        Assert.True(tiles[6].IsConfirmed);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
