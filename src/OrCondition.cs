/// <summary>
/// Returns true if either of the two conditions given in the constructor returns true
/// </summary>
public class OrCondition : ICondition
{
    private ICondition leftHandCondition;
    private ICondition rightHandCondition;

    public OrCondition(ICondition leftHandCondition, ICondition rightHandCondition)
    {
        this.leftHandCondition = leftHandCondition;
        this.rightHandCondition = rightHandCondition;
    }

    public bool Passes
    {
        get
        {
            // Short-circuits: right-hand is not read when left-hand passes.
            return leftHandCondition.Passes || rightHandCondition.Passes;
        }
    }
}
