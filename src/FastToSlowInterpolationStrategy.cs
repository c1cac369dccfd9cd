/// <summary>
/// Blends two floats with an ease-out curve; progress 0.5 lands three quarters of the way to
/// ToValue.
/// </summary>
public class FastToSlowInterpolationStrategy
{
    public float FromValue { get; set; }

    public float ToValue { get; set; }

    public float BlendValue(float progress)
    {
        float interpolatedProgress = FastToSlowInterpolate.interpolate(progress);
        return (interpolatedProgress * ToValue + (1 - interpolatedProgress) * FromValue);
    }
}
