/// <summary>
/// An item that can be picked at random, with a chance proportional to its weight.
/// </summary>
public interface IRandomItem
{
	float RandomWeight { get; }
}
