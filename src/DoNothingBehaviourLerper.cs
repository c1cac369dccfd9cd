/// <summary>
/// Fallback lerper the factory returns for unsupported types; Lerp changes nothing.
/// </summary>
public class DoNothingBehaviourLerper : IBehaviourLerper
{
    public DoNothingBehaviourLerper()
    {
    }

    public void Lerp(float fraction)
    {
    }
}
