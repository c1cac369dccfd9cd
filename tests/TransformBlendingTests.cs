using Dravotec.AV_Origin;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>J108: a command sets a transform blender's target; the object moves between its poses over the transition time.</summary>
public class TransformBlendingTests : TestScene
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
        Assert.False(opened.Passes);

        open.Execute();
        Assert.True(opened.Passes);
        Host.Step(15);
        Assert.InRange(hatch.transform.position.y, 0.5f, 1.5f);

        Host.Step(20);
        Assert.True(hatch.transform.position == new Vector3(0f, 2f, 0f));
        Assert.True(hatch.transform.rotation == Quaternion.Euler(0f, 90f, 0f));
        Assert.Empty(errors);
    }
}
