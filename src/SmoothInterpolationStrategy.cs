/// <summary>
/// Blends two floats with an ease-in-out curve: progress 0.25 gives 12.5%, 0.75 gives 87.5%.
/// </summary>
public class SmoothInterpolationStrategy
{
    public float FromValue { get; set; }

    public float ToValue { get; set; }

    public float BlendValue(float progress)
    {
        float interpolatedProgress = SmoothInterpolate.interpolate(progress);
        return (interpolatedProgress * ToValue + (1 - interpolatedProgress) * FromValue);
    }
}
