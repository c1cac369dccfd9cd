/*
 * The test builds a puzzle with three pins, each with a renderer, materials and a spring, and a
 * pick placed under the first pin. It enters the puzzle, then moves the pick with left and right
 * and lifts pins with interact. It checks the lift percentage, the pin and pick positions, and
 * whether the puzzle is complete.
 */
using System.Collections.Generic;
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The pick moves along the pins, lifts each, and the lock opens once every pin is up.</summary>
public class LockpickPuzzleTests : PuzzleLevel
{
    [Fact]
    public void EveryPinIsLiftedWithThePick()
    {
        List<LockpickPin> pins = new List<LockpickPin>();
        Transform pick = null;
        LockpickPuzzleBehaviour puzzle = Enter(() => PuzzleHost<LockpickPuzzleBehaviour>("PUZZLE_LOCKPICK", p =>
        {
            for (int i = 0; i < 3; i++)
            {
                LockpickPin pin = Part<LockpickPin>("Pin" + i);
                // The pins are 0.1 apart on x, at 0, 0.1 and 0.2.
                pin.transform.position = new Vector3(0.1f * i, 0f, 0f);
                pin.myRenderer = pin.gameObject.AddComponent<MeshRenderer>();
                pin.StandardMat = Mat("Standard");
                pin.HighlightMat = Mat("Highlight");
                // Each spring is linked to its own pin.
                Part<SkinnedMeshRenderer>("Spring" + i).gameObject.AddComponent<LockpickSpring>().Pin = pin;
                pins.Add(pin);
            }
            pick = new GameObject("Pick").transform;
            pick.position = new Vector3(0f, -0.05f, 0f);
            // The puzzle's list holds the same pins, cast to LockpickPinSelectable.
            p.Pins = pins.ConvertAll(pin => (LockpickPinSelectable)pin);
            p.LockpickTransform = pick;
        }));

        Press(20, "PuzzleInteract");
        Assert.Equal(100f, pins[0].CurrentUpPercent);
        // A fully lifted first pin is at 100 percent and has risen to y 0.01.
        Assert.Equal(0.01f, pins[0].transform.position.y, 4);
        Press(5, "PuzzleRight", "PuzzleRight");
        // Two presses of right take the pick from the first pin to the third, at x 0.2, while it
        // keeps its y of -0.05.
        Assert.Equal(new Vector3(0.2f, -0.05f, 0f), pick.position);
        // With only the first pin up, the lock stays shut.
        Assert.False(puzzle.Puzzle.IsCompleted);

        // The third pin is lifted, then left moves the pick back to the middle pin and it is
        // lifted as well; with all three up, the puzzle completes.
        Press(20, "PuzzleInteract", "PuzzleLeft", "PuzzleInteract");
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
