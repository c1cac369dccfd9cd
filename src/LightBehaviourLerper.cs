/*
 * Blends a target light's intensity and color between values copied from two lights at
 * construction; Mathf.Lerp and Color.Lerp clamp the fraction, and Color.Lerp works per channel,
 * alpha included. Intensity 1 to 3 at 0.25 gives 1.5.
 */
using UnityEngine;

public class LightBehaviourLerper : IBehaviourLerper
{
    private readonly Light target;

    private readonly float fromIntensity;
    private readonly float toIntensity;

    private readonly Color fromColor;
    private readonly Color toColor;

    public LightBehaviourLerper(Light from, Light to, Light target)
    {
        this.target = target;

        fromIntensity = from.intensity;
        toIntensity = to.intensity;

        fromColor = from.color;
        toColor = to.color;
    }

    public void Lerp(float fraction)
    {
        target.intensity = Mathf.Lerp(fromIntensity, toIntensity, fraction);
        target.color = Color.Lerp(fromColor, toColor, fraction);
    }
}
