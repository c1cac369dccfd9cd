/// <summary>
/// Contract for an action object that runs through its single parameterless Execute method.
/// </summary>
public interface ICommand {
	void Execute();
}
