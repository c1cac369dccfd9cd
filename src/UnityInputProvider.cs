/*
 * Implements IInputProvider directly over Unity's legacy Input class; the any-button queries use
 * Input.anyKey and Input.anyKeyDown, which also cover mouse buttons.
 */
using UnityEngine;

public class UnityInputProvider : IInputProvider
{
	#region IInputProvider implementation

	public bool GetButton (string inputName)
	{
		return Input.GetButton( inputName );
	}

	public bool GetButtonDown (string inputName)
	{
		return Input.GetButtonDown( inputName );
	}

	public bool GetAnyButton ()
	{
		return Input.anyKey;
	}

	public bool GetAnyButtonDown ()
	{
		return Input.anyKeyDown;
	}

	public float GetAxis (string inputName)
	{
		return Input.GetAxis( inputName );
	}

	public void Update ()
	{
	}

	#endregion
}
