/*
 * Event data holding the input state before and after a switch, fixed at construction because both
 * setters are private.
 */
using System;

public class InputControlChangedEventArgs : EventArgs
{
	public InputControlChangedEventArgs (InputController.EInputState oldInputState, InputController.EInputState newInputState)
	{
		OldInputState = oldInputState;
		NewInputState = newInputState;
	}
	
	public InputController.EInputState OldInputState { get; private set; }
	public InputController.EInputState NewInputState { get; private set; }
}
