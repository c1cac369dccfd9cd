/// <summary>
/// Receives a notification when a tutorial view is enabled and another when it is disabled.
/// </summary>
public interface ITutorialEffect {
	void OnViewEnabled();
	void OnViewDisabled();
}
