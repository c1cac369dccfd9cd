/*
 * Builds a mixer whose three buckets and lever sit under one parent and are found by name through
 * a child-object finder. It adds a cogwheel bound to bucket 0 and a particles animator. Only
 * bucket 0 has a correct state, Quarter. The test first pulls the lever with nothing turned and
 * sees no completion after 245 steps. It then turns bucket 0 once, checks that bucket and cog have
 * both turned 90°, and pulls again. Completion appears between 200 and 245 steps after the second
 * pull.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>Buckets are turned, driving their cogwheels; the lever is pulled and 6 s later the mix is checked.</summary>
public class DynamiteMixerPuzzleTests : PuzzleLevel
{
    [Fact]
    public void TheMixIsCheckedAfterTheLeverIsPulled()
    {
        Transform bucket = null, cog = null;
        Animator particles = null;
        DynamiteMixerPuzzleBehaviour puzzle = Enter(() => PuzzleHost<DynamiteMixerPuzzleBehaviour>("PUZZLE_MIXER", p =>
        {
            Transform mixer = new GameObject("Mixer").transform;
            foreach (string part in new[] { "Bucket0", "Bucket1", "Bucket2", "Lever" }) Part<MeshRenderer>(part, mixer);
            bucket = mixer.Find("Bucket0");
            cog = new GameObject("Cog0").transform;
            cog.SetParent(mixer);
            particles = Part<Animator>("Particles");
            Serialized(p, "_childObjectFinder", mixer.gameObject.AddComponent<ChildObjectFinderBehaviour>());
            Serialized(p, "_buckets", Configs(p, "BucketConfig",
                Config(p, "BucketConfig", "bucketObjectName", "Bucket0", "correctState", DynamiteMixerBucket.DynamiteBucketState.Quarter),
                Config(p, "BucketConfig", "bucketObjectName", "Bucket1"),
                Config(p, "BucketConfig", "bucketObjectName", "Bucket2")));
            Serialized(p, "_cogConfigs", Configs(p, "CogWheelConfig", Config(p, "CogWheelConfig", "cogObjectName", "Cog0", "rotationAngle", 90f, "bucketIndex", 0)));
            Serialized(p, "_selectedMaterial", Mat("Selected"));
            Serialized(p, "_solutionLeverObjectName", "Lever");
            Serialized(p, "_leverCurve", AnimationCurve.Linear(0f, 0f, 1f, 1f));
            Serialized(p, "_particlesAnimator", particles);
        }));

        // Three rights move the selection onto the lever, and the interact pulls it.
        Press(5, "PuzzleRight", "PuzzleRight", "PuzzleRight", "PuzzleInteract");
        Host.Step(245);
        Assert.False(puzzle.Puzzle.IsCompleted);

        // Three lefts return to bucket 0, and one interact turns it a quarter. The cog follows
        // with its 90° rotationAngle about z.
        Press(5, "PuzzleLeft", "PuzzleLeft", "PuzzleLeft", "PuzzleInteract");
        Host.Step(35);
        Assert.Equal(90f, bucket.localEulerAngles.y, 1);
        Assert.Equal(90f, cog.localEulerAngles.z, 1);
        Press(5, "PuzzleRight", "PuzzleRight", "PuzzleRight", "PuzzleInteract");
        Host.Step(200);
        Assert.False(puzzle.Puzzle.IsCompleted);
        Host.Step(45);
        Assert.True(puzzle.Puzzle.IsCompleted);
        Assert.Empty(UnexpectedErrors());
    }
}
