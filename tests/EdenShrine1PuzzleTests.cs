/*
 * Builds two rings, one starting at 0 with a correct position of 1 and the other starting at 6
 * with a correct position of 0, plus a centre part. One interact turns the first ring; after
 * moving down, one more interact completes the puzzle. The centre passes as a condition only 160
 * steps later, by which time it has sunk to y -0.4.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The rings are turned into place; the centre then sinks and spins, and passes as a Condition.</summary>
public class EdenShrine1PuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheRingsAreTurnedIntoPlaceAndTheCentreSinks()
    {
        EdenShrineCenterBehaviour centre = null;
        EdenShrine1PuzzleBehaviour puzzle = Enter(() => PuzzleHost<EdenShrine1PuzzleBehaviour>("PUZZLE_EDEN_1", p =>
        {
            EdenShrine1PuzzleRing[] rings = new EdenShrine1PuzzleRing[2];
            // Each pair is a ring's start position followed by its correct rotation; one interact
            // per ring is enough for the test to complete the puzzle.
            int[][] steps = { new[] { 0, 1 }, new[] { 6, 0 } };
            for (int i = 0; i < 2; i++)
            {
                rings[i] = Part<EdenShrine1PuzzleRing>("Ring" + i);
                Serialized(rings[i], "_renderer", rings[i].gameObject.AddComponent<MeshRenderer>());
                Serialized(rings[i], "_selectedMaterials", new[] { Mat("Selected") });
                Serialized(rings[i], "_startPosition", steps[i][0]);
                Serialized(rings[i], "_correctRotation", steps[i][1]);
            }
            Serialized(p, "_rings", rings);
            Serialized(p, "_centerShrine", centre = Part<EdenShrineCenterBehaviour>("Centre"));
        }));

        Press(5, "PuzzleInteract", "PuzzleDown");
        Assert.False(puzzle.Puzzle.IsCompleted);
        Press(70, "PuzzleInteract");
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.False(centre.Passes);

        Host.Step(160);
        Assert.True(centre.Passes);
        Assert.Equal(-0.4f, centre.transform.localPosition.y, 3);
        Assert.Empty(UnexpectedErrors());
    }
}
