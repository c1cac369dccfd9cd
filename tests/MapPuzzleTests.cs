using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A disk put into a slot sits there until it is taken back out; the map is done when each disk sits in its slot.</summary>
public class MapPuzzleTests : PuzzleLevel
{
    [Fact]
    public void DisksPutIntoTheirSlotsCompleteTheMap()
    {
        MapPuzzleDisk[] disks = new MapPuzzleDisk[2];
        MapPuzzleSlot[] slots = new MapPuzzleSlot[4];
        MapPuzzleBehaviour puzzle = Enter(() => PuzzleHost<MapPuzzleBehaviour>("PUZZLE_MAP", p =>
        {
            p.Slots = new List<MapPuzzleSlotSelectable>();
            for (int i = 0; i < 4; i++)
            {
                slots[i] = Part<MapPuzzleSlot>("Slot" + i);
                slots[i].transform.position = new Vector3(i, 1f, 3f);
                p.Slots.Add(slots[i]);
            }
            p.Disks = new List<MapPuzzleDiskSelectable>();
            for (int i = 0; i < 2; i++)
            {
                disks[i] = Part<MeshRenderer>("Disk" + i).gameObject.AddComponent<MapPuzzleDisk>();
                disks[i].transform.position = new Vector3(i, 0f, 3f);
                disks[i].StandardMat = Mat("Standard");
                disks[i].HighlightMat = Mat("Highlight");
                p.Disks.Add(disks[i]);
            }
            disks[0].correctAns = 1;
            disks[1].correctAns = 0;
        }));

        // The first disk into the first slot is wrong; taking it out sends it back.
        Press(3, "PuzzleInteract", "PuzzleInteract");
        Assert.Equal(new Vector3(0f, 1f, 3f), disks[0].transform.position);
        Assert.False(puzzle.Puzzle.IsCompleted);
        Press(3, "PuzzleInteract");
        Assert.Equal(new Vector3(0f, 0f, 3f), disks[0].transform.position);
        Assert.Null(slots[0].Stuffed);

        Press(3, "PuzzleInteract", "PuzzleRight", "PuzzleInteract", "PuzzleRight", "PuzzleInteract", "PuzzleInteract");
        Assert.Same(disks[1], slots[0].Stuffed);
        Assert.Same(disks[0], slots[1].Stuffed);
        Assert.Equal(new Vector3(1f, 1f, 3f), disks[0].transform.position);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
