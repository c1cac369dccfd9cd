using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The path drawn from the grid's corner sums the voltages it passes, shown on the meter; leaving by the exit with the exit's voltage lights the grid and, on the last grid, completes the windmill.</summary>
public class WindmillPuzzleTests : PuzzleLevel
{
    [Fact]
    public void APathWithTheExitsVoltageLightsTheGrid()
    {
        Transform pointer = null;
        Light bulb = null;
        Renderer wire = null;
        Animator windmill = null;
        WindmillPuzzleBehaviour puzzle = Enter(() => PuzzleHost<WindmillPuzzleBehaviour>("PUZZLE_WINDMILL", p =>
        {
            // A 2×2 grid: 1 2 over 3 4, left by the right of its lower row at 8 volts.
            Serialized(p, "_puzzleConfigs", Configs(p, "WindmillPuzzleConfig", Config(p, "WindmillPuzzleConfig", "grids",
                Configs(p, "WindmillPuzzleGridConfig", Config(p, "WindmillPuzzleGridConfig", "gridWidth", 2, "gridHeight", 2, "gridVoltages", new[] { 1, 2, 3, 4 }, "exitVoltage", 8)))));
            Serialized(p, "_numberObjects", new[] { new GameObject("Numbers0") });

            WindmillConnectorView down = Part<MeshRenderer>("WireDown").gameObject.AddComponent<WindmillConnectorView>();
            wire = down.GetComponent<Renderer>();
            Serialized(down, "_defaultMaterial", Mat("Wire"));
            Serialized(down, "_connectedMaterial", Mat("Live"));
            Serialized(down, "_node2Y", 1);
            Serialized(p, "_connectorViewsPerGrid", Configs(p, "WindmillConnectorConfig", Config(p, "WindmillConnectorConfig", "views", new[] { down })));

            WindmillGridView view = Part<WindmillGridView>("GridView");
            bulb = Part<Light>("Bulb");
            Serialized(view, "_light", bulb);
            MeshRenderer glass = Part<MeshRenderer>("BulbGlass");
            glass.material = Mat("Glass");
            Serialized(view, "_bulbRenderer", glass);
            Serialized(view, "_solvedConnectorRenderer", Part<MeshRenderer>("SolvedConnector"));
            Serialized(p, "_gridViews", new[] { view });

            WindmillVoltageMeterBehaviour meter = Part<WindmillVoltageMeterBehaviour>("VoltageMeter");
            pointer = new GameObject("Pointer").transform;
            Serialized(meter, "_voltageMeterPointer", pointer);
            Serialized(p, "_voltageMeter", meter);

            windmill = Part<Animator>("Windmill");
            WindmillAnimationView turning = Part<WindmillAnimationView>("WindmillTurning");
            Serialized(turning, "_puzzle", p);
            Serialized(turning, "_animator", windmill);
            Serialized(turning, "_paramName", "Turning");
        }));

        // Right, down and out: 1 + 2 + 4 is not the exit's voltage.
        Press(3, "PuzzleRight", "PuzzleDown", "PuzzleRight");
        Assert.Equal(7 * 7.2f, pointer.localEulerAngles.z, 2);
        Assert.False(bulb.enabled);

        // Back to the corner, then down and right: 1 + 3 + 4.
        Press(3, "PuzzleUp", "PuzzleLeft", "PuzzleDown");
        Assert.StartsWith("Live", wire.sharedMaterials[0].name);
        Assert.Equal(4 * 7.2f, pointer.localEulerAngles.z, 2);
        Press(3, "PuzzleRight", "PuzzleRight");
        Assert.True(bulb.enabled);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.True(windmill.GetBool("Turning"));
        Assert.Empty(UnexpectedErrors());
    }
}
