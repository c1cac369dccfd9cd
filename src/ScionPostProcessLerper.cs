/*
 * Blends a ScionPostProcess target's depth-focus settings between snapshots of two other
 * components taken in the constructor. Float and Vector2 fields use clamped lerps; the focus mode
 * is an enum, so it switches instead of blending.
 */
using ScionEngine;
using UnityEngine;

public class ScionPostProcessLerper : IBehaviourLerper
{
    public readonly ScionPostProcess target;

    private readonly DepthFocusMode fromDepthFocusMode;
    private readonly DepthFocusMode toDepthFocusMode;

    private readonly float fromFocalDistance;
    private readonly float toFocalDistance;

    private readonly float fromFocalRange;
    private readonly float toFocalRange;

    private readonly Vector2 fromPointCenter;
    private readonly Vector2 toPointCenter;

    private readonly float fromPointRange;
    private readonly float toPointRange;

    public ScionPostProcessLerper(ScionPostProcess from, ScionPostProcess to, ScionPostProcess target)
    {
        this.target = target;

        fromDepthFocusMode = from.depthFocusMode;
        toDepthFocusMode = to.depthFocusMode;

        fromFocalDistance = from.focalDistance;
        toFocalDistance = to.focalDistance;

        fromFocalRange = from.focalRange;
        toFocalRange = to.focalRange;

        fromPointCenter = from.pointAveragePosition;
        toPointCenter = to.pointAveragePosition;

        fromPointRange = from.pointAverageRange;
        toPointRange = to.pointAverageRange;
    }

    public void Lerp(float fraction)
    {
        // The mode flips at the midpoint: 0.49 keeps the from mode, while 0.5 and above use the to
        // mode.
        target.depthFocusMode = fraction < 0.5f ? fromDepthFocusMode : toDepthFocusMode;

        target.focalDistance = Mathf.Lerp(fromFocalDistance, toFocalDistance, fraction);
        target.focalRange = Mathf.Lerp(fromFocalRange, toFocalRange, fraction);

        // Vector2.Lerp moves the point-average position along a straight line; halfway between
        // (0,0) and (1,0.5) is (0.5,0.25).
        target.pointAveragePosition = Vector2.Lerp(fromPointCenter, toPointCenter, fraction);
        target.pointAverageRange = Mathf.Lerp(fromPointRange, toPointRange, fraction);
    }
}
