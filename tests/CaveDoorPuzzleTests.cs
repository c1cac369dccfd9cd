/*
 * Builds the cave door's nine numerals and six X markers, then turns the first numeral's dial
 * through puzzle input and checks the lock after each turn. Only numeral 0 can rotate. The other
 * eight start at values whose rows and columns all add to 10 once numeral 0 reads 1, so the whole
 * puzzle rests on that one dial.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The cave door's numeral lock: every row and column of I–IX must add up to 10; X markers slide in for the right lines and the door opens.</summary>
public class CaveDoorPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheDialIsTurnedUntilEveryLineAddsUpToTen()
    {
        List<CaveDoorNumeral> numerals = new List<CaveDoorNumeral>();
        List<CaveDoorX> xes = new List<CaveDoorX>();
        Animation door = null;
        CaveDoorPuzzleBehaviour puzzle = Enter(() => PuzzleHost<CaveDoorPuzzleBehaviour>("PUZZLE_CAVE_DOOR", p =>
        {
            // With numeral 0 at 1, every row and column is 1+2+7, 2+7+1 or 7+1+2, all 10. Starting
            // it at 9 leaves the door unsolved.
            int[] values = { 9, 2, 7, 2, 7, 1, 7, 1, 2 };
            for (int i = 0; i < 9; i++)
            {
                CaveDoorNumeral numeral = Part<CaveDoorNumeral>("Numeral" + i);
                numeral.Rotatable = i == 0;
                // The state enum is zero-based, so value 9 is stored as state 8.
                numeral.NumState = (CaveDoorNumeral.NUMERAL_STATE)(values[i] - 1);
                numeral.SelectionBorder = Part<MeshRenderer>("Border", numeral.transform).gameObject;
                numeral.LockedSelectionMaterial = Mat("Locked");
                numeral.UnavailablePlate = new GameObject("Plate");
                numerals.Add(numeral);
            }
            for (int i = 0; i < 6; i++) xes.Add(Part<CaveDoorX>("X" + i));
            door = Part<Animation>("Door");
            door.clip = new AnimationClip("Open", 2f);
            p.numerals = numerals.ConvertAll(n => (CaveDoorSelectable)n);
            p.Xes = xes;
            p.myAnimation = door;
            Serialized(p, "audioSource", door.gameObject.AddComponent<AudioSource>());
        }));

        // Interact takes hold of the dial and Down lowers it from 9 to 8, which leaves the first
        // row at 8+2+7=17, so its marker stays out.
        Press(20, "PuzzleInteract", "PuzzleDown");
        Assert.Equal(8, numerals[0].Value);
        Assert.False(xes[0].isCorrect);
        Assert.Equal(0.035f, xes[1].transform.localPosition.z, 4);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // Two Ups go from 8 to 9, then wrap from IX back to I, which makes every line add to 10.
        Press(20, "PuzzleUp", "PuzzleUp");
        Assert.Equal(1, numerals[0].Value);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.True(door.isPlaying);
        Assert.True(xes.TrueForAll(x => x.isCorrect));
        Assert.Empty(UnexpectedErrors());
    }
}
