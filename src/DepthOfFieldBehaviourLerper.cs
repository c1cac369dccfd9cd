/*
 * Blends four depth-of-field settings of a target component between values copied from two others
 * in the constructor, each with its own clamped Mathf.Lerp.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class DepthOfFieldBehaviourLerper : IBehaviourLerper
{
    private readonly DepthOfField target;

    private readonly float fromFocalDistance;
    private readonly float toFocalDistance;

    private readonly float fromFocalSize;
    private readonly float toFocalSize;

    private readonly float fromAperture;
    private readonly float toAperture;

    private readonly float fromMaxBlurDistance;
    private readonly float toMaxBlurDistance;

    public DepthOfFieldBehaviourLerper(DepthOfField from, DepthOfField to, DepthOfField target)
    {
        this.target = target;

        // The FocalDistance pair holds focalLength and the MaxBlurDistance pair holds maxBlurSize;
        // all are snapshots, so later edits to from or to are not seen.
        fromFocalDistance = @from.focalLength;
        toFocalDistance = to.focalLength;

        fromFocalSize = @from.focalSize;
        toFocalSize = to.focalSize;

        fromAperture = @from.aperture;
        toAperture = to.aperture;

        fromMaxBlurDistance = @from.maxBlurSize;
        toMaxBlurDistance = to.maxBlurSize;
    }

    public void Lerp(float fraction)
    {
        // All four settings share one fraction and move together; aperture 0.2 to 0.6 at 0.5 gives
        // 0.4.
        target.focalLength = Mathf.Lerp(fromFocalDistance, toFocalDistance, fraction);
        target.focalSize = Mathf.Lerp(fromFocalSize, toFocalSize, fraction);
        target.aperture = Mathf.Lerp(fromAperture, toAperture, fraction);
        target.maxBlurSize = Mathf.Lerp(fromMaxBlurDistance, toMaxBlurDistance, fraction);
    }
}
