/*
 * Builds three numerals with start slots 2, 4 and 3 and solutions 3, 2 and 1, then slides them
 * with puzzle input. The assertions fit a numeral in slot v resting at local y = (v − 5) × 0.864.
 * Up raises the slot by one and down lowers it. The selected numeral wears the selected material,
 * and a numeral that loses the selection goes back to its own.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Left and right select a numeral, the last one too, and up and down slide it between its six slots; the puzzle is solved once every numeral rests on its solution.</summary>
public class ThroneMathPuzzleTests : PuzzleLevel
{
    [Fact]
    public void SlidingTheNumeralsOntoTheSolutionSolvesIt()
    {
        GameObject[] numerals = new GameObject[3];
        ThroneMathPuzzleBehaviour puzzle = Enter(() => PuzzleHost<ThroneMathPuzzleBehaviour>("PUZZLE_THRONE_MATH", p =>
        {
            for (int i = 0; i < 3; i++)
            {
                numerals[i] = Part<MeshRenderer>("Numeral" + i).gameObject;
                numerals[i].transform.localPosition = new Vector3(i, 0f, 0f);
                numerals[i].GetComponent<Renderer>().material = Mat("Stone");
            }
            Serialized(p, "_numeralObjects", numerals);
            Serialized(p, "_selectedMaterial", Mat("Selected"));
            Serialized(p, "_startPosition", new[] { 2, 4, 3 });
            Serialized(p, "_solutions", new[] { 3, 2, 1 });
        }));

        Assert.StartsWith("Selected", numerals[0].GetComponent<Renderer>().sharedMaterials[0].name);
        Assert.Equal(-3 * 0.864f, numerals[0].transform.localPosition.y, 3);
        // Numeral 0 goes from slot 2 to slot 4, moving from y −3 × 0.864 to −1 × 0.864, which is
        // one past its solution 3.
        Press(40, "PuzzleUp", "PuzzleUp");
        Assert.Equal(-1 * 0.864f, numerals[0].transform.localPosition.y, 3);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // Down puts numeral 0 on slot 3. Right then selects numeral 1, which goes from 4 to 2, its
        // solution, yet numeral 2 is still off.
        Press(40, "PuzzleDown", "PuzzleRight", "PuzzleDown", "PuzzleDown");
        Assert.StartsWith("Stone", numerals[0].GetComponent<Renderer>().sharedMaterials[0].name);
        Assert.Equal(-2 * 0.864f, numerals[0].transform.localPosition.y, 3);
        Assert.Equal(-3 * 0.864f, numerals[1].transform.localPosition.y, 3);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // Numeral 2 goes from 3 to 1. With all three resting on their solutions, the puzzle
        // completes.
        Press(40, "PuzzleRight", "PuzzleDown", "PuzzleDown");
        Assert.Equal(-4 * 0.864f, numerals[2].transform.localPosition.y, 3);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
