/// <summary>
/// Something that passes or not, polled by whoever holds it.
/// </summary>
public interface ICondition
{
    bool Passes { get; }
}
