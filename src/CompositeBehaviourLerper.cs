/// <summary>
/// Lerper whose constructor and Lerp both do nothing; Lerp leaves every target unchanged.
/// </summary>
public class CompositeBehaviourLerper : IBehaviourLerper
{
    public CompositeBehaviourLerper()
    {
    }

    public void Lerp(float fraction)
    {
    }
}
