/*
 * Builds three bells on a puzzle whose correct order is bell 2 then bell 0. It rings them through
 * puzzle input and checks completion after a wrong attempt and after a right one.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The bells are rung in the right order; a wrong bell resets the progress.</summary>
public class ChurchBellPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheBellsAreRungInOrderAndAWrongBellStartsAgain()
    {
        Rigidbody[] bodies = new Rigidbody[3];
        ChurchBellPuzzleBehaviour puzzle = Enter(() => PuzzleHost<ChurchBellPuzzleBehaviour>("PUZZLE_BELLS", p =>
        {
            ChurchBellBehaviour[] bells = new ChurchBellBehaviour[3];
            for (int i = 0; i < 3; i++)
            {
                bells[i] = Part<ChurchBellBehaviour>("Bell" + i);
                Serialized(bells[i], "_bellRenderer", bells[i].gameObject.AddComponent<MeshRenderer>());
                Serialized(bells[i], "_selectedMaterial", Mat("Selected"));
                Serialized(bells[i], "_bellAudio", bells[i].gameObject.AddComponent<AudioSource>());
                Serialized(bells[i], "_rigidBody", bodies[i] = bells[i].gameObject.AddComponent<Rigidbody>());
                Serialized(bells[i], "_force", new Vector3(0f, 0f, 1f));
            }
            Serialized(p, "_bells", bells);
            Serialized(p, "_correctOrder", new[] { 2, 0 });
        }));
        Host.Step(30);

        // Two Rights select bell 2 and ring it. One Left rings bell 1, which is wrong and resets
        // the progress. The last Left rings bell 0, but the order has restarted, so the puzzle
        // stays open.
        Press(5, "PuzzleRight", "PuzzleRight", "PuzzleInteract", "PuzzleLeft", "PuzzleInteract", "PuzzleLeft", "PuzzleInteract");
        // Each ring pushes the bell's rigidbody with its force, so a rung bell has nonzero
        // velocity.
        Assert.NotEqual(Vector3.zero, bodies[2].velocity);
        Assert.NotEqual(Vector3.zero, bodies[1].velocity);
        Assert.False(puzzle.Puzzle.IsCompleted);

        Host.Step(30);
        // Selection is back at bell 0, so ringing 2 and then 0 completes the puzzle.
        Press(5, "PuzzleRight", "PuzzleRight", "PuzzleInteract", "PuzzleLeft", "PuzzleLeft", "PuzzleInteract");
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
