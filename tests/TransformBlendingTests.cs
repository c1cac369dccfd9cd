/*
 * Drives transform blenders and camera transitions by stepping frames, at the 30 frames a second
 * the timings assume. A command sets a blender's target, and the blender moves its target
 * transform between two poses over its transition time. A condition on the same blender checks
 * that target. A serializer lets a checkpoint carry the blender's progress, so loading it resumes
 * the move. The camera controller eases the active camera toward another one along a blend
 * strategy and then hands over to it.
 */
using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>A command sets a transform blender's target; the object moves between its poses over the transition time, and a blender saved at a checkpoint mid-move goes on after the checkpoint loads; a camera transition eases along each blend strategy to its target.</summary>
public class TransformBlendingTests : GameStart
{
    [Fact]
    public void CommandedBlenderMovesItsObjectToTheEndPoseAndTheConditionFollowsTheTarget()
    {
        GameObject hatch = null;
        SetTransformBlenderTargetCommandBehaviour open = null;
        TransformBlenderTargetConditionBehaviour opened = null;
        Host.Build(() =>
        {
            Transform closedPose = new GameObject("Closed").transform;
            Transform openPose = new GameObject("Open").transform;
            openPose.position = new Vector3(0f, 2f, 0f);
            openPose.rotation = Quaternion.Euler(0f, 90f, 0f);
            hatch = new GameObject("Hatch");
            TransformBlender blender = Place<TransformBlender>("Blender", b =>
            {
                Serialized(b, "_targetTransform", hatch.transform);
                Serialized(b, "_startTransform", closedPose);
                Serialized(b, "_endTransform", openPose);
                // The hatch gets one second to go from the closed pose at the origin to the open
                // pose, which is 2 up and turned 90°.
                Serialized(b, "_transitionTime", 1f);
            });
            open = Place<SetTransformBlenderTargetCommandBehaviour>("OpenHatch", c =>
            {
                Serialized(c, "_transformBlender", blender);
                Serialized(c, "_target", 1f);
            });
            opened = Place<TransformBlenderTargetConditionBehaviour>("Opened", c =>
            {
                Serialized(c, "_transformBlender", blender);
                Serialized(c, "_targetValue", 1f);
            });
        });
        Host.Step(10);
        Assert.Equal(Vector3.zero, hatch.transform.position);
        // Without the command, the hatch stays at the origin and the target condition fails.
        Assert.False(opened.Passes);

        open.Execute();
        // The condition follows the target value, so it passes as soon as the command runs, before
        // the hatch has moved.
        Assert.True(opened.Passes);
        Host.Step(15);
        // Half a second into the move, the hatch is between the poses, around y 1 of 2.
        Assert.InRange(hatch.transform.position.y, 0.5f, 1.5f);

        Host.Step(20);
        // 35 frames is past the one-second transition, so the hatch rests exactly on the open
        // pose.
        Assert.True(hatch.transform.position == new Vector3(0f, 2f, 0f));
        Assert.True(hatch.transform.rotation == Quaternion.Euler(0f, 90f, 0f));
        Assert.Empty(errors);
    }

    [Fact]
    public void BlenderSavedMidMoveResumesAfterTheCheckpointLoads()
    {
        SetTransformBlenderTargetCommandBehaviour open = null;
        AddToLevel(() =>
        {
            Transform closedPose = new GameObject("Closed").transform;
            Transform openPose = new GameObject("Open").transform;
            openPose.position = new Vector3(0f, 4f, 20f);
            GameObject hatch = new GameObject("Hatch");
            hatch.transform.position = new Vector3(0f, 0f, 20f);
            closedPose.position = hatch.transform.position;
            TransformBlender blender = hatch.AddComponent<TransformBlender>();
            Serialized(blender, "_startTransform", closedPose);
            Serialized(blender, "_endTransform", openPose);
            Serialized(blender, "_transitionTime", 4f);
            // With smoothing off the move is linear, so the height grows in step with elapsed
            // time.
            Serialized(blender, "_smoothInterpolate", false);
            Serialized(hatch.AddComponent<TransformBlenderSerializer>(), "_uniqueName", "TRANSFORM_BLENDER_HATCH");
            open = Place<SetTransformBlenderTargetCommandBehaviour>("OpenHatch", c =>
            {
                Serialized(c, "_transformBlender", blender);
                Serialized(c, "_target", 1f);
            });
            Start.GameScenes.Checkpoint("CHECKPOINT_LEVEL_01_HATCH", new Vector3(0f, 0f, 12f), new Vector3(0f, 0f, 12f));
        });
        StartNewGame();
        Host.Step(30);
        open.Execute();
        // One second of a four-second linear move leaves the hatch at y 1 of 4 when the hero steps
        // onto the checkpoint.
        Host.Step(30);
        Hero.transform.position = new Vector3(0f, 0f, 12f);
        Host.Step(2);
        LoadCheckpointFromPauseMenu();

        // The hatch is looked up again by name after the load rather than kept from before it.
        Transform hatchAfterLoad = GameObject.Find("Hatch").transform;
        // A height around 1 shows the load restored the saved progress, not the closed or the open
        // pose.
        Assert.InRange(hatchAfterLoad.position.y, 0.9f, 1.5f);
        Host.Step(120);
        // 120 frames, four seconds, exceed the three seconds left, so the hatch ends exactly at 4.
        Assert.Equal(4f, hatchAfterLoad.position.y);
        Assert.Empty(UnexpectedErrors());
    }

    [Fact]
    public void CameraTransitionReachesItsTargetAlongEachStrategy()
    {
        CameraController controller = null;
        Camera gameplay = null, shot = null;
        Host.Build(() =>
        {
            gameplay = new GameObject("GameplayCamera").AddComponent<Camera>();
            shot = new GameObject("ShotCamera").AddComponent<Camera>();
            shot.transform.position = new Vector3(0f, 0f, 10f);
            shot.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            controller = Place<CameraController>("Cameras", c => c.activeCamera = gameplay);
        });
        // Each strategy is paired with the share of the way it should cover at half time. Linear
        // and smooth cover half, fast-to-slow three quarters and slow-to-fast one quarter.
        var strategies = new (ITransformationBlender strategy, float halfway)[]
        {
            (new LinearTransformationBlendStrategy(), 0.5f),
            (new FastToSlowTransformBlendStrategy(), 0.75f),
            (new SlowToFastTransformBlendStrategy(), 0.25f),
            (new SmoothTransformBlendStrategy(), 0.5f),
        };
        foreach (var (strategy, halfway) in strategies)
        {
            // Reactivating the gameplay camera first makes it the active camera each transition
            // starts from.
            controller.ActivateCamera(gameplay, false);
            // The two TransitionToCamera overloads take different strategy interfaces. The cast
            // picks the overload that matches the interface the strategy implements.
            if (strategy is ITransformationBlendStrategy) controller.TransitionToCamera(shot, (ITransformationBlendStrategy)strategy, 1f);
            else controller.TransitionToCamera(shot, (ITransformBlendStrategy)strategy, 1f);
            Host.Step(15);
            // The shot camera sits 10 along z, so half a second in, the gameplay camera's z is the
            // share times 10, e.g. 7.5 for fast-to-slow.
            Assert.Equal(halfway * 10f, gameplay.transform.position.z, 1);

            // 31 frames in all pass the end of the one-second transition. By then the shot camera
            // must be active and enabled and the gameplay camera disabled.
            Host.Step(16);
            Assert.Same(shot, controller.ActiveCamera);
            Assert.True(shot.enabled);
            Assert.False(gameplay.enabled);
        }
    }
}
