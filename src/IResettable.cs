/// <summary>
/// Something that can be put back to its start.
/// </summary>
public interface IResettable
{
}
