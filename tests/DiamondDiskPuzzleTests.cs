/*
 * Builds three disks with answers 1, 0 and 2, each holding six diamond objects. One interact on
 * the first disk moves it from diamond 0 to diamond 1, showing one diamond at a time. Moving right
 * twice and interacting twice brings the third disk to 2. The puzzle then completes without the
 * second disk being touched.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using UnityEngine;
using Xunit;

/// <summary>Three disks each cycle six diamonds; the puzzle completes when every disk shows its diamond.</summary>
public class DiamondDiskPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheDisksAreTurnedToTheirDiamonds()
    {
        List<DiamondDisk> disks = new List<DiamondDisk>();
        DiamondDiskPuzzleBehaviour puzzle = Enter(() => PuzzleHost<DiamondDiskPuzzleBehaviour>("PUZZLE_DIAMONDS", p =>
        {
            foreach (int answer in new[] { 1, 0, 2 })
            {
                DiamondDisk disk = Part<MeshRenderer>("Disk").gameObject.AddComponent<DiamondDisk>();
                disk.correctAnswerID = answer;
                disk.StandardMat = Mat("Standard");
                disk.HighlightMat = Mat("Highlight");
                disk.Diamonds = new List<GameObject>();
                for (int i = 0; i < 6; i++) disk.Diamonds.Add(new GameObject("Diamond" + i));
                disks.Add(disk);
            }
            // The puzzle holds the disks as their selectable base type, so each one is cast on the
            // way in.
            p.Disks = disks.ConvertAll(d => (DiamondDiskSelectable)d);
        }));

        Press(5, "PuzzleInteract");
        Assert.Equal(1, disks[0].SelectedDiamondID);
        Assert.True(disks[0].Diamonds[1].activeSelf);
        Assert.False(disks[0].Diamonds[0].activeSelf);
        Assert.False(puzzle.Puzzle.IsCompleted);

        Press(5, "PuzzleRight", "PuzzleRight", "PuzzleInteract", "PuzzleInteract");
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.True(disks[2].Diamonds[2].activeSelf);
        Assert.Empty(UnexpectedErrors());
    }
}
