using UnityEngine;
using System;

/// <summary>
/// A button control with an attached input icon.
/// </summary>
public class InputIconButton : MonoBehaviour
{
	/// <summary>
	/// Fraction of the button's height to occupy with the input icon.
	/// </summary>
	public const float iconHeightFraction = 0.7f;

	/// <summary>
	/// Margin between edges of button and content.
	/// </summary>
	public const float textMarginFraction = 0.1f;

	public enum IconPosition
	{
		Left,
		Right
	}
	
	/// <summary>
	/// Inspector-assigned icon set; Start copies it into the static field that the static drawing
	/// methods read.
	/// </summary>
	public InputIcons inputIcons;
	
	// Serialized properties are assigned before Awake(), so we can initialize accordingly
	public static InputIcons icons;
	
	#region Unity Methods

	void Start()
	{
		// A missing assignment fails loudly here rather than as a null reference later inside
		// OnGUI.
		if( inputIcons == null ) throw new ArgumentNullException( "inputIcons" );

		// The last InputIconButton to run Start wins, because every instance writes the same
		// static field.
		icons = inputIcons ?? icons;
	}
	
	#endregion
	
	#region Button Methods

	/// <summary>
	/// Draw a button with standard text content and an optional icon representing a button on the player's input controller.
	/// 
	/// Must be called within OnGUI()! Handles input for the button via InputCacher.
	/// </summary>
	/// <returns><c>true</c> when the button control has been clicked.</returns>
	/// <param name="area">Position and dimensions for the button control.</param>
	/// <param name="text">Text to display on the button.</param>
	/// <param name="style">Style to be used for the button background.</param>
	/// <param name="inputActionName">The input action name that is associated with the button to be drawn.</param>
	/// <param name="getInput">If set to <c>false</c> will draw the button, but won't process button input scheme activations such as clicks.</param>
	/// <param name="showBackground">If set to <c>false</c>, will not draw the button's background.</param>
	/// <param name="showIcon">If set to <c>false</c>, will not draw the button icon.</param>
	/// <param name="iconHeightFract">Fraction of the button's height to occupy with the input icon.</param>
	/// <param name="iconPosition">Position of the input icon.</param>
	public static bool Button( Rect area, string text, GUIStyle style, string inputActionName, bool getInput = true, bool showBackground = true, bool showIcon = true, float iconHeightFract = iconHeightFraction, IconPosition iconPosition = IconPosition.Left )
	{
		return Button( area, new GUIContent(text), style, inputActionName, getInput, showBackground, showIcon, iconHeightFract, iconPosition );
	}

	/// <summary>
	/// Draw a button with custom content and an optional icon representing a button on the player's input controller.
	/// 
	/// Must be called within OnGUI()! Handles input for the button via InputCacher.
	/// </summary>
	/// <returns><c>true</c> when the button control has been clicked.</returns>
	/// <param name="area">Position and dimensions for the button control.</param>
	/// <param name="content">Content to display on the button.</param>
	/// <param name="style">Style to be used for the button background.</param>
	/// <param name="inputActionName">The input action name that is associated with the button to be drawn.</param>
	/// <param name="getInput">If set to <c>false</c> will draw the button, but won't process button input scheme activations such as clicks.</param>
	/// <param name="showBackground">If set to <c>false</c>, will not draw the button's background.</param>
	/// <param name="showIcon">If set to <c>false</c>, will not draw the button icon.</param>
	/// <param name="iconHeightFract">Fraction of the button's height to occupy with the input icon.</param>
	/// <param name="iconPosition">Position of the input icon.</param>
	public static bool Button( Rect area, GUIContent content, GUIStyle style, string inputActionName, bool getInput = true, bool showBackground = true, bool showIcon = true, float iconHeightFract = iconHeightFraction, IconPosition iconPosition = IconPosition.Left )
	{
		// The static icon set is only filled in once some instance has run Start, so OnGUI calls
		// made earlier land here.
		if( icons == null ) throw new InvalidOperationException( "InputIconButton not initialized yet (make sure there an InputIconButton component in the scene)" );
		
		// The background is drawn with empty content so the icon and text can be laid out
		// separately on top of it.
		GUIStyle backgroundStyle = new GUIStyle( style );

		bool clicked = GUI.Button( area, GUIContent.none, backgroundStyle );

		float buttonMarginSize = textMarginFraction * area.height;
		Rect runningContentRect = new Rect( area.x, area.y, area.width, area.height );
		float textRight = area.xMax;

		if( showIcon ) {
			Texture2D actionIcon = icons.GetIconByActionName( inputActionName );

			if( actionIcon != null ) {
				// The icon is fitted to the button width and to iconHeightFract of its height;
				// with a height of 40 and the default 0.7 it is at most 28 pixels tall.
				Vector2 fittedIconSize = GUIHelper.CalculateTextureSize( actionIcon, area.width, iconHeightFract * area.height );
				float contentVerticalCenter = area.center.y - fittedIconSize.y * 0.5f;
				// The margin becomes the vertical gap above the icon, so the horizontal inset
				// matches it; with a height of 40 and a 28-pixel icon it is 6.
				buttonMarginSize = contentVerticalCenter - runningContentRect.y;

				runningContentRect.Set( 
					iconPosition == IconPosition.Left ? runningContentRect.x + buttonMarginSize : runningContentRect.xMax - buttonMarginSize - fittedIconSize.x, 
					contentVerticalCenter,
					fittedIconSize.x, 
					fittedIconSize.y
				);
				GUI.Label( runningContentRect, actionIcon, GUIStyle.none );

				// For a left icon the text starts after the icon; for a right icon it starts back
				// at the button's left edge.
				if( iconPosition == IconPosition.Right ) textRight = runningContentRect.x;
				runningContentRect.x = iconPosition == IconPosition.Left ? runningContentRect.xMax : area.x;
			}
		}
		
		GUIStyle textStyle = new GUIStyle( style );
		textStyle.normal.background = null;
		
		// The text rect is inset by the margin on both sides; its width can go negative if the
		// margin passes the remaining space.
		runningContentRect.Set( runningContentRect.x + buttonMarginSize, area.y, Mathf.Max( 0, textRight - buttonMarginSize ) - ( runningContentRect.x + buttonMarginSize ), area.height );
		GUI.Label( runningContentRect, content, textStyle );
		
		// The action check runs only during Repaint so it fires once per frame, not once for each
		// OnGUI event.
		bool eventIsRepaint = getInput && GUI.enabled && Event.current.type == EventType.Repaint;
		
		if( eventIsRepaint ) {
			if( InputCacher.GetButtonDown( inputActionName, true ) ) {
				// Every other consumer loses this frame's input, so a press never triggers two
				// controls.
				InputCacher.EatAllInput();
				clicked = true;
			}
		}

		return clicked;
	}

	/// <summary>
	/// Calculates the required width in order to draw the button specified by parameters.
	/// 
	/// Must be called within OnGUI()!
	/// </summary>
	public static float CalcWidth ( float height, string text, GUIStyle style, string inputActionName, bool showIcon = true, float iconHeightFract = iconHeightFraction )
	{
		return CalcWidth( height, new GUIContent( text ), style, inputActionName, showIcon, iconHeightFract );
	}

	/// <summary>
	/// Calculates the required width in order to draw the button specified by parameters.
	/// 
	/// Must be called within OnGUI()!
	/// </summary>
	public static float CalcWidth ( float height, GUIContent content, GUIStyle style, string inputActionName, bool showIcon = true, float iconHeightFract = iconHeightFraction )
	{
		if( icons == null ) throw new InvalidOperationException( "InputIconButton not initialized yet (make sure there an InputIconButton component in the scene)" );
		
		// These margins must match the layout in Button; a mismatch clips or pads the text.
		float buttonMarginSize = textMarginFraction * height;
		Vector2 fittedIconSize = Vector2.zero;

		if( showIcon ) {
			Texture2D actionIcon = icons.GetIconByActionName( inputActionName );
			
			if( actionIcon != null ) {
				// Screen.width stands in as the width limit here, so only the height bounds the
				// icon.
				fittedIconSize = GUIHelper.CalculateTextureSize( actionIcon, Screen.width, iconHeightFract * height );
				buttonMarginSize = ( height - fittedIconSize.y ) / 2f;
			}
		}
		
		// With an icon there are three margins (outer, gap, outer); without one there are two.
		return style.CalcSize( content ).x + fittedIconSize.x + buttonMarginSize * ( fittedIconSize.x > 0 ? 3 : 2 );
	}

	#endregion
}
