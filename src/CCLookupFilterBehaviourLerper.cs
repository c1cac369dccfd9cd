/*
 * Blends a target LookupFilter's Amount between the Amount values two other filters had at
 * construction, using Mathf.Lerp, which clamps fraction to 0..1.
 */
using Colorful;
using UnityEngine;

public class CCLookupFilterBehaviourLerper : IBehaviourLerper
{
    private readonly LookupFilter target;
    private readonly float fromIntensity;
    private readonly float toIntensity;

    public CCLookupFilterBehaviourLerper(LookupFilter from, LookupFilter to, LookupFilter target)
    {
        this.target = target;

        fromIntensity = from.Amount;
        toIntensity = to.Amount;
    }

    public void Lerp(float fraction)
    {
        target.Amount = Mathf.Lerp(fromIntensity, toIntensity, fraction);
    }
}
