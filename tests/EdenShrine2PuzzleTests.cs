/*
 * Builds a seven-part shrine puzzle in which every part already has its own slot as its correct
 * index, except parts 3 and 4, whose correct indices are swapped. The puzzle is then driven with
 * puzzle input and checked for completion. The host is stepped first so the parts have been set up
 * before any press. One swap of the two misplaced parts is then expected to solve the puzzle.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The parts are placed around the ring of seven, then swapped until each is in its slot.</summary>
public class EdenShrine2PuzzleTests : PuzzleLevel
{
    [Fact]
    public void ALockedPartIsSwappedIntoItsSlot()
    {
        EdenShrine2PuzzlePart[] parts = new EdenShrine2PuzzlePart[7];
        EdenShrine2PuzzleBehaviour puzzle = Enter(() => PuzzleHost<EdenShrine2PuzzleBehaviour>("PUZZLE_EDEN_2", p =>
        {
            for (int i = 0; i < 7; i++)
            {
                parts[i] = Part<EdenShrine2PuzzlePart>("Part" + i);
                Serialized(parts[i], "audioSource", parts[i].gameObject.AddComponent<AudioSource>());
                Serialized(parts[i], "_renderer", parts[i].gameObject.AddComponent<MeshRenderer>());
                Serialized(parts[i], "_selectedMaterial", Mat("Selected"));
                Serialized(parts[i], "_lockedMaterial", Mat("Locked"));
                // The index is i, except that 3 maps to 4 and 4 maps to 3, so exactly one exchange
                // puts every part in place.
                Serialized(parts[i], "_correctPartIndex", i == 3 ? 4 : i == 4 ? 3 : i);
            }
            Serialized(p, "_parts", parts);
        }));

        Host.Step(100);
        Assert.True(parts[6].GetComponent<MeshRenderer>().enabled);
        Press(5, "PuzzleInteract");
        // The interact press alone must leave the puzzle open; the right press that follows is
        // what is expected to complete it.
        Assert.False(puzzle.Puzzle.IsCompleted);
        Press(5, "PuzzleRight");
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.True(parts[3].IsCorrect && parts[4].IsCorrect);
        Assert.Empty(UnexpectedErrors());
    }
}
