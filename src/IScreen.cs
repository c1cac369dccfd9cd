/// <summary>
/// Contract for a screen that is processed against a MenuStack and notified on entry and exit.
/// </summary>
public interface IScreen {
	void Process(MenuStack stack);
	void OnEnter();
	void OnExit();
}
