/*
 * The test builds five rings under a locks transform. Each ring's step list says how far it and
 * the others turn when it is activated. Only the first two rings are given a correct letter. Right
 * and left move the highlight between rings and interact turns the highlighted ring. The test
 * checks the ring letters, completion and how far the locks slid.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Turning a ring turns every ring by its steps; when all rings show their letters the lock slides open.</summary>
public class LumenPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TurningTheRingsOntoTheirLettersSlidesTheLockOpen()
    {
        LumenDisk[] rings = new LumenDisk[5];
        Transform locks = null;
        LumenPuzzleBehaviour puzzle = Enter(() => PuzzleHost<LumenPuzzleBehaviour>("PUZZLE_LUMEN", p =>
        {
            locks = new GameObject("Locks").transform;
            p.locksTransform = locks;
            p.Disks = new List<Disks>();
            for (int i = 0; i < 5; i++)
            {
                rings[i] = Part<MeshRenderer>("Ring" + i, locks).gameObject.AddComponent<LumenDisk>();
                rings[i].StandardMat = Mat("Standard");
                rings[i].HighlightMat = Mat("Highlight");
                // The first ring turns the second with it; the second turns alone.
                List<int> steps = new List<int> { 0, 0, 0, 0, 0 };
                // For the first ring the list is {1, 1, 0, 0, 0}; for every other ring it has a
                // single 1 at its own index.
                if (i == 0) steps[1] = 1;
                steps[i] = 1;
                p.Disks.Add(new Disks { Disk = rings[i], DiskSteps = steps });
            }
            rings[0].CorrectState = LumenDisk.DISK_STATE.z;
            // Rings 2 to 4 keep the CorrectState and Diskstatus they start with.
            rings[1].CorrectState = LumenDisk.DISK_STATE.y;
        }));

        // The first ring is highlighted when the puzzle is entered.
        Assert.StartsWith("Highlight", rings[0].GetComponent<Renderer>().sharedMaterials[0].name);
        Press(20, "PuzzleRight", "PuzzleInteract");
        // Turning the second ring once takes it from a to z, one letter back, while the first ring
        // stays at a.
        Assert.Equal(LumenDisk.DISK_STATE.z, rings[1].Diskstatus);
        Assert.Equal(LumenDisk.DISK_STATE.a, rings[0].Diskstatus);
        Assert.False(puzzle.Puzzle.IsCompleted);

        Press(20, "PuzzleLeft", "PuzzleInteract");
        // Turning the first ring takes it from a to z and also turns the second ring again, from z
        // to y, so both now show their correct letters.
        Assert.Equal(LumenDisk.DISK_STATE.z, rings[0].Diskstatus);
        Assert.Equal(LumenDisk.DISK_STATE.y, rings[1].Diskstatus);
        // Completion and the slide of the locks to x 0.1 are checked after 40 more frames.
        Host.Step(40);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Equal(0.1f, locks.localPosition.x, 3);
        Assert.Empty(UnexpectedErrors());
    }
}
