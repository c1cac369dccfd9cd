/// <summary>
/// A source of button and axis input by name; InputCacher reads every registered provider.
/// </summary>
public interface IInputProvider
{
	bool GetButton (string inputName);
	bool GetButtonDown (string inputName);
	float GetAxis (string inputName);
}
