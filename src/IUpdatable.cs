/// <summary>
/// Contract for objects advanced through a single parameterless Update method.
/// </summary>
public interface IUpdatable {
	void Update();
}
