using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A started disk turns its steps, one every three seconds; when the disks all rest in their correct position together they sink into place and the puzzle is solved.</summary>
public class WaterDiskPuzzleTests : PuzzleLevel
{
    [Fact]
    public void DisksStartedInTurnStopTogetherInTheirPlace()
    {
        WaterDisk[] disks = new WaterDisk[2];
        WaterDiskPuzzleBehaviour puzzle = Enter(() => PuzzleHost<WaterDiskPuzzleBehaviour>("PUZZLE_WATER_DISKS", p =>
        {
            p.waterDisks = new List<WaterDiskSelectable>();
            for (int i = 0; i < 2; i++)
            {
                disks[i] = Part<MeshRenderer>("WaterDisk" + i).gameObject.AddComponent<WaterDisk>();
                disks[i].GetComponent<Renderer>().material = Mat("Stone");
                disks[i].HighlightMat = Mat("Highlight");
                disks[i].Steps = 2;
                disks[i].StepsUntilRight = 2 - i;
                p.waterDisks.Add(disks[i]);
            }
        }));
        WaterDiskPuzzle water = (WaterDiskPuzzle)puzzle.Puzzle;
        Assert.Equal(0.3f, disks[0].transform.localPosition.y, 3);

        // Started together, the disks never rest in place at the same time.
        Press(3, "PuzzleInteract", "PuzzleInteract");
        Assert.True(water.IsRotating);
        RunUntil(() => !water.IsRotating);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // The second disk, one step from its place, starts one step after the first.
        Press(45, "PuzzleInteract");
        Press(1, "PuzzleInteract");
        RunUntil(() => puzzle.Puzzle.IsCompleted);
        Host.Step(80);
        Assert.Equal(0f, disks[0].transform.localPosition.y, 3);
        Assert.Equal(0f, disks[1].transform.localPosition.y, 3);
        Assert.Empty(UnexpectedErrors());
    }
}
