/// <summary>
/// Inverts the result of the condition given in constructor
/// </summary>
public class NegativeCondition : ICondition
{
    private ICondition condition;
    public NegativeCondition(ICondition condition)
    {
        this.condition = condition;
    }

    public bool Passes
    {
        // Throws on read when constructed with null.
        get { return !condition.Passes; }
    }
}
