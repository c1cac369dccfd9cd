/// <summary>
/// Contract for an object whose on/off state is read through Toggled and changed by Toggle.
/// </summary>
public interface ITogglable
{
	bool Toggled { get; }
	void Toggle();
}
