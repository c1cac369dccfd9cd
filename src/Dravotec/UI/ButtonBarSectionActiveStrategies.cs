using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.UI
{
	/// <summary>
	/// An active strategy for buttons based on whether the mouse is hovering over them or not.
	/// </summary>
	public class HoverButtonActiveStrategy : IButtonActiveStrategy
	{

		private ButtonBarSection buttonBarSection;
		private bool pressedOnly;
		
		public HoverButtonActiveStrategy(ButtonBarSection buttonBarSection, bool pressedOnly)
		{
			this.buttonBarSection = buttonBarSection;
			this.pressedOnly = pressedOnly;
		}

		/// <summary>
		/// Determines whether the mouse pointer is above the given button or not.
		/// </summary>
		/// <returns>
		/// Whether the mouse is over the given button or not.
		/// </returns>
		/// <param name='button'>
		/// The button to determine whether the mouse is over or not.
		/// </param>
		public bool IsButtonActive(Button button)
		{
			Rect buttonRect = buttonBarSection.GetButtonScreenRect(button);
			// Input.mousePosition has its origin at the bottom left, while GUI rects are top-left
			// based, so y is flipped.
			return buttonRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))
				&& (!pressedOnly || Input.GetMouseButton(0));

		}
	}

	/// <summary>
	/// An active strategy for buttons based on the State of the button.
	/// </summary>
	public class StateButtonActiveStrategy : IButtonActiveStrategy
	{
		/// <summary>
		/// The initializer is replaced by the constructor argument, so the dictionary passed in is
		/// used directly and is not copied.
		/// </summary>
		private Dictionary<Dravotec.UI.Button, State> statesPerButton = new Dictionary<Dravotec.UI.Button, State>();
		
		public StateButtonActiveStrategy(Dictionary<Button, State> statesPerButton)
		{
			this.statesPerButton = statesPerButton;
		}
		
		/// <summary>
		/// Determines whether the button's associated State is loaded.
		/// </summary>
		/// <returns>
		/// Whether the buttons associated State is loaded.
		/// </returns>
		/// <param name='button'>
		/// The button whose associated State is checked.
		/// </param>
		public bool IsButtonActive(Button button)
		{
			// Buttons without a State are never active.
			return statesPerButton.ContainsKey(button) && statesPerButton[button].IsLoaded;
		}

	}
}
