using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// Caches input results per frame so that once input has been processed by any code, it can not be processed by other code.
/// 
/// This prevents UI elements from being interacted with when input has already been used for on-screen game actions, etc.
/// </summary>
public class InputCacher : MonoBehaviour 
{
	/// <summary>
	/// A threshold of the joystick's axis, below which the input readings will still be considered 0. This accounts for device error in readings where input does not read 0, but close enough to not matter.
	/// </summary>
	public const float joystickDeadzone = 0.22f;
	/// <summary>
	/// A threshold of the joystick's axis that represents the minimum joystick axis state for a button input trigger.
	/// </summary>
	public const float axisPressedThreshold = 0.5f; // percent of joystick's range

	/// <summary>
	/// Returns <c>true</c> if any key on the keyboard or controller is currently pressed.
	/// </summary>
	public static bool AnyKey{ get; private set; }
	/// <summary>
	/// Returns <c>true</c> if any key on the keyboard or controller was first pressed during this frame.
	/// </summary>
	public static bool AnyKeyDown{ get; private set; }
	/// <summary>
	/// Returns <c>true</c> if any keyboard key or controller action has occurred during this frame.
	/// </summary>
	public static bool AnyInput{ get; private set; }

	private struct InputRequest
	{
		public string inputName;
		public int priority;
		public Action callback;
		public int requestFrame;
		
		public InputRequest (string inputName, int priority, Action callback)
		{
			this.inputName = inputName;
			this.priority = priority;
			this.callback = callback;
			
			// Stored, but not read in the shown code.
			requestFrame = Time.frameCount;
		}
	}
	
	private static bool cacherActive = false;
	private static Vector3 previousMousePosition = Vector3.zero;

	private static List<IInputProvider> inputProviders = new List<IInputProvider>();
	/// <summary>
	/// At most one callback per button for each frame; the highest priority wins.
	/// </summary>
	private static Dictionary<string, InputRequest> buttonDownInputRequests = new Dictionary<string, InputRequest>();
	private static Dictionary<string, bool> buttonDownNames = new Dictionary<string, bool>();
	private static Dictionary<string, bool> buttonNames = new Dictionary<string, bool>();
	
	private static List<string> inputNames = new List<string>();
	
	/// <summary>
	/// Frame in which input was eaten; every cache and request is ignored for the rest of that
	/// frame.
	/// </summary>
	private static int eatAllInputFrame = -1;
	
	#region Unity Methods
	
	void Awake ()
	{
		// This static flag is never reset, so it stays true after the component is destroyed.
		cacherActive = true;
	}
	
	#endregion
	
	#region Public Methods

	/// <summary>
	/// Adds the given input provider to use for input to this InputCacher.
	/// </summary>
	public static void AddInputProvider (IInputProvider inputProvider)
	{
		if(inputProvider == null )
			throw new ArgumentNullException( "inputProvider" );
		if( inputProviders.Contains( inputProvider ) )
			throw new ArgumentException( "inputProviders already contains inputProvider" );
		
		inputProviders.Add( inputProvider );
	}

	/// <summary>
	/// Removes the given input provider from receiving input to this InputCacher.
	/// </summary>
	public static void RemoveInputProvider (IInputProvider inputProvider)
	{
		if(inputProvider == null )
			throw new ArgumentNullException( "inputProvider" );
		if( !inputProviders.Contains( inputProvider ) )
			throw new ArgumentException( "inputProviders already contains inputProvider" );
		
		inputProviders.Remove( inputProvider );
	}

	/// <summary>
	/// Returns <c>true</c> if the given input provider is currently being used in this InputCacher for input processing.
	/// </summary>
	public static bool HasInputProvider (IInputProvider inputProvider)
	{
		if(inputProvider == null )
			throw new ArgumentNullException( "inputProvider" );
		
		return inputProviders.Contains( inputProvider );
	}
	
	/// <summary>
	/// Eats all keyboard or controller input for the remainder of the frame.
	/// </summary>
	public static void EatAllInput ()
	{
		buttonDownNames.Keys.ToList ().ForEach ( key => {
			buttonDownNames[key] = false;
		} );
		
		buttonNames.Keys.ToList ().ForEach ( key => {
			buttonNames[key] = false;
		} );
		
		buttonDownInputRequests.Clear();
		
		AnyKey = false;
		AnyInput = false;
		AnyKeyDown = false;
		
		// Later CacheInput calls in this same frame also return nothing.
		eatAllInputFrame = Time.frameCount;
	}
	
	/// <summary>
	/// Returns <c>true</c> when the given input name has been pressed during this frame.
	/// </summary>
	public static bool GetButtonDown (string buttonName, bool eatInput = false)
	{
		// A button asked for the first time is cached right away, so the call returns a real value
		// at once.
		RegisterInputs( buttonName );
		
		bool currentButtonDownState = buttonDownNames[buttonName];
		
		if( currentButtonDownState && eatInput ) {
			// Eating a press clears every button, not only this one.
			EatAllInput ();
		}
		
		return currentButtonDownState;
	}

	/// <summary>
	/// Sets a callback for when the given input name has been pressed during this frame. Won't be called if keyboard or controller input has previously been eaten during this frame (e.g. consumed by a higher priority event handler).
	/// </summary>
	public static void GetButtonDown (string buttonName, int priority, Action callback)
	{
		if( eatAllInputFrame == Time.frameCount ) {
			return;
		}
		
		RegisterInputs( buttonName );
		
		InputRequest requestedInput;
		if( buttonDownInputRequests.TryGetValue( buttonName, out requestedInput ) ) {
			// Ties go to the later caller, because the comparison is <=.
			if( requestedInput.priority <= priority ) {
				requestedInput.priority = priority;
				requestedInput.callback = callback;
				
				buttonDownInputRequests[buttonName] = requestedInput;
			}
		}
		else {
			buttonDownInputRequests.Add( buttonName, new InputRequest( buttonName, priority, callback ) );
		}
	}
	
	/// <summary>
	/// Returns <c>true</c> if the given input name is currently pressed during this frame.
	/// </summary>
	public static bool GetButton (string buttonName, bool eatInput = false)
	{
		RegisterInputs( buttonName );
		
		bool currentButtonState = buttonNames[buttonName];
		
		if( currentButtonState && eatInput ) {
			// Only this button's held state is cleared; down states and the Any flags stay.
			buttonNames[buttonName] = false;
		}
		
		return currentButtonState;
	}
	
	/// <summary>
	/// Returns <c>true</c> if any keyboard button has been pressed this frame.
	/// </summary>
	public static bool IsAnyKeyDown (bool eatInput = false)
	{
		bool anyKeyDown = AnyKeyDown;
		
		if( anyKeyDown && eatInput )
			EatAllInput ();
		
		return anyKeyDown;
	}

	/// <summary>
	/// Gets the value of the specified axis for all registered input providers.
	/// </summary>
	public static float GetAxis (string axisName)
	{
		float axisValue = 0;
		
		foreach( IInputProvider provider in inputProviders ) {
			// Values from several providers are summed, so the result can go beyond the range of
			// minus one to one.
			axisValue += provider.GetAxis( axisName );
		}
		
		return axisValue;
	}
	
	#endregion
	
	#region Private Methods
	
	private static bool CacheInput (string inputName)
	{
		if( eatAllInputFrame == Time.frameCount ) {
			return false;
		}
		
		bool hasInput = false;
		// The old state is reset first, so a button left unpressed by every provider reads false.
		buttonDownNames[inputName] = false;
		buttonNames[inputName] = false;
		
		foreach( IInputProvider provider in inputProviders ) {
			float axisValue = provider.GetAxis( inputName );

			// Axis readings within the deadzone of ±0.22 do not count as input.
			hasInput = axisValue > joystickDeadzone || hasInput;
			hasInput = axisValue < -joystickDeadzone || hasInput;
			buttonDownNames[inputName] = provider.GetButtonDown( inputName ) || buttonDownNames[inputName];
			buttonNames[inputName] = provider.GetButton( inputName ) || buttonNames[inputName];
		}
		
		hasInput = buttonDownNames[inputName] || hasInput;
		hasInput = buttonNames[inputName] || hasInput;
		
		return hasInput;
	}
	
	private static void RegisterInputs (string inputName)
	{
		if( !cacherActive ) {
			throw new InvalidOperationException( "Can't get cached input when there is no InputCacher in the scene." );
		}
		
		if( !inputNames.Contains( inputName ) ) {
			inputNames.Add( inputName );
			
			buttonDownNames.Add( inputName, false );
			buttonNames.Add( inputName, false );
			
			// precache the value once
			CacheInput (inputName);
		}
	}
	
	#endregion
	
	#region Update
	
	void Update ()
	{
		// The callbacks use the states cached last frame, before the states are refreshed below.
		for(int inputIndex = 0; inputIndex < inputNames.Count; inputIndex++) {
			string inputName = inputNames[inputIndex];
			
			InputRequest inputRequest;
			if( buttonDownInputRequests.TryGetValue( inputName, out inputRequest ) ) {
				if( buttonDownNames[inputName] ) {
					inputRequest.callback.Invoke ();
				}
			}
		}
		
		buttonDownInputRequests.Clear ();
		AnyInput = false;
		
		Vector3 mousePosition = Input.mousePosition;
		for(int inputIndex = 0; inputIndex < inputNames.Count; inputIndex++) {
			AnyInput = CacheInput( inputNames[inputIndex] ) || AnyInput;
		}
		// Mouse movement alone also counts as input.
		AnyInput = previousMousePosition != mousePosition || AnyInput;
		previousMousePosition = mousePosition;
		
		AnyKeyDown = eatAllInputFrame != Time.frameCount && Input.anyKeyDown;
		AnyKey = eatAllInputFrame != Time.frameCount && Input.anyKey;
	}
	
	#endregion
}
