using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Aggregates all input icons for various input actions per input provider name and supported devices.
/// </summary>
public class InputIcons : MonoBehaviour
{
	[Serializable]
	public class InputIcon
	{
		public string actionName;
		public Texture2D icon;
	}
	
	[Serializable]
	public class JoystickInputIcon
	{
		public string joystickName;
		public string actionName;
		public Texture2D icon;
	}

	public List<InputIcon> keyboardIcons;
	public List<InputIcon> defaultJoystickIcons;
	public List<JoystickInputIcon> joystickIcons;
	
	public Texture2D GetIconByActionName( string actionName )
	{
		Texture2D retIcon = null;
		
		// The icon source follows the current input state: keyboard icons, or else joystick icons.
		if( !InputController.GamePadActive ) {
			InputIcon actionIcon = keyboardIcons.Find( icon => icon.actionName == actionName );
			retIcon = actionIcon != null ? actionIcon.icon : null;
		}
		else {
			// Only the first connected joystick's name is matched; with no joystick names the
			// generic joystick icon is used.
			string[] joystickNames = Input.GetJoystickNames();
			JoystickInputIcon joystickIcon = joystickNames.Length > 0 ? joystickIcons.Find( actionIcon => actionIcon.joystickName == joystickNames[0] && actionIcon.actionName == actionName ) : null;
			retIcon = joystickIcon != null ? joystickIcon.icon : null;
			
			// When no icon is set for that joystick model, the generic joystick icon is used.
			if( retIcon == null ) {
				InputIcon joystickActionIcon = defaultJoystickIcons.Find( actionIcon => actionIcon.actionName == actionName );
				retIcon = joystickActionIcon != null ? joystickActionIcon.icon : null;
			}
		}
		
		return retIcon;
	}
}
