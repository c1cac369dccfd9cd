/*
 * Builds three wheels and a check handle in the puzzle's inspector callback, with answers 0, 1 and
 * 2 and a fail command that sets WHEELS_FAILED. It then drives the puzzle with navigation and
 * interact presses 50 frames apart. The first sequence checks a wrong arrangement and the second a
 * right one.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Wheels turn by 120°; the handle compares them with the answer and completes, or runs the fail command and snaps them back.</summary>
public class RotatorDiskPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheHandleChecksTheWheels()
    {
        List<RotatorDisk> wheels = new List<RotatorDisk>();
        RotatorDiskPuzzleBehaviour puzzle = Enter(() => PuzzleHost<RotatorDiskPuzzleBehaviour>("PUZZLE_WHEELS", p =>
        {
            for (int i = 0; i < 3; i++)
            {
                RotatorDisk wheel = Part<MeshRenderer>("Puzzle_Wheel_Wheel" + i).gameObject.AddComponent<RotatorDisk>();
                wheel.StandardMat = Mat("Standard");
                wheel.HighlightMat = Mat("Highlight");
                wheels.Add(wheel);
            }
            CheckButton handle = Part<MeshRenderer>("Puzzle_Wheel_Handle").gameObject.AddComponent<CheckButton>();
            handle.Ans0 = 0;
            handle.Ans1 = 1;
            handle.Ans2 = 2;
            Serialized(handle, "rotatorDisk0", wheels[0]);
            Serialized(handle, "rotatorDisk1", wheels[1]);
            Serialized(handle, "rotatorDisk2", wheels[2]);
            SetBoolTriggerCommandBehaviour fail = Part<SetBoolTriggerCommandBehaviour>("Fail");
            Serialized(fail, "_triggerKey", "WHEELS_FAILED");
            Serialized(p, "OnPuzzleFailCommandBehaviour", fail);
            // The handle is in the selectable list with the wheels, so it is selected like them.
            p.rotatorDisks = new List<RotatorSelectable> { wheels[0], wheels[1], wheels[2], handle };
            p.checkButton = handle;
        }));

        Press(50, "PuzzleRight", "PuzzleInteract");
        // The fail key is already set 50 frames after the first Interact, before the snap-back is
        // checked.
        Assert.True(Game.GameState.TriggerSystem.IsKeySet("WHEELS_FAILED"));
        Host.Step(50);
        // Another 50 frames on, wheels[1] is back at FIRST and the puzzle is still not completed.
        Assert.Equal(RotatorDisk.DISK_STATE.FIRST, wheels[1].DiskStatus);
        Assert.False(puzzle.Puzzle.IsCompleted);

        Press(50, "PuzzleRight", "PuzzleDown", "PuzzleLeft", "PuzzleInteract");
        Assert.Equal(RotatorDisk.DISK_STATE.THIRD, wheels[2].DiskStatus);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
