/*
 * Tracks whether the player is using a game pad or mouse and keyboard, and sets the cursor to
 * match. While the component is enabled, a coroutine checks at the end of each frame for input
 * from the device family that is not active. When it finds such input, it flips the static
 * CurrentInputState and raises InputControlChangedEvent with the old and new states. Update locks
 * and hides the cursor in game pad mode or when HideCursor is set, unless ForceShowCursor
 * overrides both. Registered blocker delegates decide IsPlayerControlEnabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Represents the current player input controller and his/her available actions.
/// </summary>
public class InputController : MonoBehaviour
{
	public enum EInputState
	{
		GamePad,
		MouseKeyboard
	}
	
	/// <summary>
	/// A blocker returns true while it wants player control disabled.
	/// </summary>
	public delegate bool isBlockingInput ();

	public event EventHandler<InputControlChangedEventArgs> InputControlChangedEvent;

	private List<isBlockingInput> inputBlockers = new List<isBlockingInput>();

	private Coroutine checkInputChangeCoroutine;
	
	/// <summary>
	/// Returns <c>true</c> if the built-in OS cursor should be forced visible.
	/// </summary>
	public bool ForceShowCursor{ get; set; }
	public bool HideCursor{ get; set; }
	/// <summary>
	/// Blockers are invoked in order until one returns true, so with no blockers, or none blocking,
	/// control is enabled.
	/// </summary>
	public bool IsPlayerControlEnabled{ get { return inputBlockers.Find( blocker => blocker() ) == null; } }
	

	const string mouseWheel = "Mouse ScrollWheel";
	const string mouseX = "Mouse X";
	const string mouseY = "Mouse Y";

	// joystick/game pad inputs
	const string controllerLeftAxisX = "LAS X";
	const string controllerLeftAxisY = "LAS Y";
	const string controllerRightAxisX = "WXRightStickX";
	const string controllerRightAxisY = "WXRightStickY";
	const string controllerDPadX = "DPAD X";
	const string controllerDPadY = "DPAD Y";
	const string controllerLeftTriggerAxis = "WXLeftTrigger";
	const string controllerRightTriggerAxis = "WXRightTrigger";

	/// <summary>
	/// Static, so all InputController instances share one state, and each instance's Awake resets
	/// it to MouseKeyboard.
	/// </summary>
	public static EInputState CurrentInputState{ get; private set; }

	public static bool GamePadActive {
		get {
			return CurrentInputState == EInputState.GamePad;
		}
	}
	
	#region Unity Methods

	private void Awake ()
	{
		CurrentInputState = EInputState.MouseKeyboard;
	}
	
	private void OnEnable ()
	{
		// The handle is kept so OnDisable can stop this loop; re-enabling starts a fresh one.
		checkInputChangeCoroutine = StartCoroutine( CheckInputChangeRoutine() );
	}
	
	private void OnDisable ()
	{
		// The null check makes a second disable harmless.
		if( checkInputChangeCoroutine != null ) {
			StopCoroutine( checkInputChangeCoroutine );
			checkInputChangeCoroutine = null;
		}
	}
	
	void Update ()
	{
		// ForceShowCursor wins over both HideCursor and game pad mode.
		if( ForceShowCursor ) {
			CustomCursor.CursorLocked = false;
			CustomCursor.CursorVisible = true;
		}
		else if( HideCursor || CurrentInputState == EInputState.GamePad ) {
			CustomCursor.CursorLocked = true;
			CustomCursor.CursorVisible = false;
		}
		else {
			CustomCursor.CursorLocked = false;
			CustomCursor.CursorVisible = true;
		}
	}
	
	#endregion
	
	#region Input Methods
	
	private IEnumerator CheckInputChangeRoutine ()
	{
		while( true ) {
			// wait until end of frame so we can be sure that no further input events can be handled
			yield return new WaitForEndOfFrame();
			
			// Only the other device family is checked, so the state changes only on a real switch;
			// for example, in MouseKeyboard a held joystick button switches to GamePad.
			switch( CurrentInputState ) {
				case EInputState.MouseKeyboard:
					if( HasControllerInput() ) {
						SetNewInputState( EInputState.GamePad );
					}
					break;
					
				case EInputState.GamePad:
					if( HasMouseKeyboardInput() ) {
						SetNewInputState( EInputState.MouseKeyboard );
					}
					break;
			}

		}
	}

	public void AddInputBlocker (isBlockingInput inputBlocker)
	{
		// Adding the same delegate twice is ignored.
		if( !inputBlockers.Contains( inputBlocker ) ) {
			inputBlockers.Add( inputBlocker );
		}
	}

	public void RemoveInputBlocker (isBlockingInput inputBlocker)
	{
		// Removing a delegate that was never added does nothing.
		if( inputBlockers.Contains( inputBlocker ) ) {
			inputBlockers.Remove( inputBlocker );
		}
	}
	
	private void SetNewInputState (EInputState newInputState)
	{
		EInputState oldInputState = CurrentInputState;
		
		CurrentInputState = newInputState;
		
		// The state is updated before raising, so handlers reading CurrentInputState see the new
		// value.
		EventHelper.RaiseEvent( this, InputControlChangedEvent, new InputControlChangedEventArgs( oldInputState, newInputState ) );
	}
	
	/// <summary>
	/// Input.anyKey also reports joystick buttons, so held keys count as keyboard input only while
	/// no controller input is present.
	/// </summary>
	private bool HasMouseKeyboardInput ()
	{
		// key input
		if( Input.anyKey && !HasControllerInput() ) {
			return true;
		}

		// axis inputs
		if( UnityEngine.Input.GetAxis( mouseX ) != 0 || UnityEngine.Input.GetAxis( mouseY ) != 0 || UnityEngine.Input.GetAxis( mouseWheel ) != 0 ) {
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Any of joystick buttons 0 to 19 held, or any listed stick, D-pad or trigger axis reading
	/// nonzero, counts; no deadzone is applied.
	/// </summary>
	private bool HasControllerInput ()
	{
		// key input
		if( Input.GetKey( KeyCode.JoystickButton0 ) || 
			Input.GetKey( KeyCode.JoystickButton1 ) || 
			Input.GetKey( KeyCode.JoystickButton2 ) || 
			Input.GetKey( KeyCode.JoystickButton3 ) || 
			Input.GetKey( KeyCode.JoystickButton4 ) || 
			Input.GetKey( KeyCode.JoystickButton5 ) || 
			Input.GetKey( KeyCode.JoystickButton6 ) || 
			Input.GetKey( KeyCode.JoystickButton7 ) || 
			Input.GetKey( KeyCode.JoystickButton8 ) || 
			Input.GetKey( KeyCode.JoystickButton9 ) || 
			Input.GetKey( KeyCode.JoystickButton10 ) || 
			Input.GetKey( KeyCode.JoystickButton11 ) || 
			Input.GetKey( KeyCode.JoystickButton12 ) || 
			Input.GetKey( KeyCode.JoystickButton13 ) || 
			Input.GetKey( KeyCode.JoystickButton14 ) || 
			Input.GetKey( KeyCode.JoystickButton15 ) || 
			Input.GetKey( KeyCode.JoystickButton16 ) || 
			Input.GetKey( KeyCode.JoystickButton17 ) || 
			Input.GetKey( KeyCode.JoystickButton18 ) ||
			Input.GetKey( KeyCode.JoystickButton19 ) ) {
			return true;
		}

		// axis inputs
		if( UnityEngine.Input.GetAxis( controllerRightAxisX ) != 0 || 
			UnityEngine.Input.GetAxis( controllerRightAxisY ) != 0 || 
			UnityEngine.Input.GetAxis( controllerLeftAxisX ) != 0 || 
			UnityEngine.Input.GetAxis( controllerLeftAxisY ) != 0 ||
			Input.GetAxis( controllerDPadX ) != 0 ||
			Input.GetAxis( controllerDPadY ) != 0 ||
			Input.GetAxis( controllerLeftTriggerAxis ) != 0 ||
			Input.GetAxis( controllerRightTriggerAxis ) != 0) {
			return true;
		}

		return false;
	}
	
	#endregion
}
