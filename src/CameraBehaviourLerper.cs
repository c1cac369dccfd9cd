/*
 * Sets a target camera's field of view to a clamped blend of two cameras' values read once in the
 * constructor; fraction 0.5 between 60 and 80 gives 70.
 */
using UnityEngine;

public class CameraBehaviourLerper : IBehaviourLerper
{
    private readonly Camera target;
    private readonly float fromFOV;
    private readonly float toFOV;

    public CameraBehaviourLerper(Camera from, Camera to, Camera target)
    {
        this.target = target;

        fromFOV = @from.fieldOfView;
        toFOV = to.fieldOfView;
    }

    public void Lerp(float fraction)
    {
        target.fieldOfView = Mathf.Lerp(fromFOV, toFOV, fraction);
    }
}
