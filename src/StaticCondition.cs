/// <summary>
/// Return the exact value given in the constructor
/// </summary>
public class StaticCondition : ICondition
{
    public StaticCondition(bool passes)
    {
        // Fixed at construction; the setter is private.
        Passes = passes;
    }

    public bool Passes { get; private set; }
}
