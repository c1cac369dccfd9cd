using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>The dials set the disks' speeds; interact runs the ball through the turning disks, into a wrong socket or on through the last disk into the correct one, which solves the tower.</summary>
public class TowerLadderPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheBallRunsIntoTheCorrectSocketAtTheRightSpeeds()
    {
        Transform ball = null;
        TowerLadderPuzzleBallSocket wrong = null, final = null;
        TowerLadderPuzzleDiskBehaviour[] disks = new TowerLadderPuzzleDiskBehaviour[2];
        TowerLadderPuzzleSpeedControlBehaviour[] dials = new TowerLadderPuzzleSpeedControlBehaviour[2];
        Animator ladder = null;
        TowerLadderPuzzleBehaviour puzzle = Enter(() => PuzzleHost<TowerLadderPuzzleBehaviour>("PUZZLE_TOWER", p =>
        {
            ball = new GameObject("Ball").transform;
            TowerLadderPuzzleBallSocket start = Socket("StartChute");
            wrong = Socket("WrongChute");
            TowerLadderPuzzleBallSocket correct = Socket("CorrectChute");
            final = Socket("LadderSocket");
            for (int i = 0; i < 2; i++)
            {
                dials[i] = Part<TowerLadderPuzzleSpeedControlBehaviour>("Dial" + i);
                Serialized(dials[i], "_speedControlTransform", new GameObject("DialKnob").transform);
                Serialized(dials[i], "_selectedRenderer", Part<MeshRenderer>("DialGlow", dials[i].transform));
                disks[i] = Part<TowerLadderPuzzleDiskBehaviour>("Disk" + i);
                Serialized(disks[i], "_speedControl", dials[i]);
                Serialized(disks[i], "_diskTransform", new GameObject("DiskModel").transform);
                Serialized(disks[i], "_ballSocket", Socket("DiskGroove" + i));
            }
            Serialized(disks[0], "_exitSocket", wrong);
            ladder = Part<Animator>("Ladder");
            Serialized(p, "_speedControls", dials);
            Serialized(p, "_disks", disks);
            Serialized(p, "_startSocket", start);
            Serialized(p, "_incorrectSockets", new[] { wrong });
            Serialized(p, "_correctSocket", correct);
            Serialized(p, "_ballTransform", ball);
            Serialized(p, "_finalSocket", final);
            Serialized(p, "_animator", ladder);
        }));

        // Both disks at the first speed: the ball stays on the first disk and leaves by its exit.
        Press(200, "PuzzleInteract");
        Assert.Same(wrong.transform, ball.parent);
        Assert.False(puzzle.Puzzle.IsCompleted);
        Assert.False(disks[0].IsRotating);

        Press(40, "PuzzleDown", "PuzzleRight");
        Assert.Equal(2, dials[1].DiskSpeed);
        Press(1, "PuzzleInteract");
        RunUntil(() => puzzle.Puzzle.IsCompleted);
        Assert.Same(final.transform, ball.parent);
        Assert.True(ladder.GetBool("Solved"));
        Assert.Empty(UnexpectedErrors());
    }

    /// <summary>A socket whose ball runs along a short groove of two points.</summary>
    static TowerLadderPuzzleBallSocket Socket(string name)
    {
        TowerLadderPuzzleBallSocket socket = Part<TowerLadderPuzzleBallSocket>(name);
        Transform from = new GameObject("From").transform, to = new GameObject("To").transform;
        to.position = new Vector3(0f, -0.2f, 0f);
        Serialized(socket, "_transforms", new[] { from, to });
        return socket;
    }
}
