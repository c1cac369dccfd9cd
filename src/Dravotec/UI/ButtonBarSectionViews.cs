using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.UI
{
	/// <summary>
	/// A section view where the specified background style will be overridden for active buttons.
	/// </summary>
	public class ButtonActiveBackgroundStyleView : IButtonBarSectionView
	{
		private IButtonActiveStrategy activeStrategy;
		
		private Dictionary<Button, GUIStyle> previousBackgroundStyles = new Dictionary<Button, GUIStyle>();

		public ButtonActiveBackgroundStyleView(IButtonActiveStrategy activeStrategy)
		{
			this.activeStrategy = activeStrategy;
		}
		
		public void OnDrawingSection(ButtonBarSection section, Rect area)
		{
			// Do nothing
		}

		public void OnDrawingButton(Button button, Rect area)
		{
			if (activeStrategy.IsButtonActive(button))
			{
				// A leftover entry from a draw that never reached OnButtonDrawed is dropped, so
				// Add cannot throw on a duplicate key.
				if (previousBackgroundStyles.ContainsKey(button))
				{
					previousBackgroundStyles.Remove(button);
				}

				// The original style is stored so OnButtonDrawed can restore it; the copy is
				// changed, not the shared style.
				previousBackgroundStyles.Add(button, button.BackgroundStyle);

				GUIStyle activeStyle = new GUIStyle(button.BackgroundStyle);
				// Change normal to active style, so even if the button is not of type repeat, we will see the button state
				activeStyle.normal = activeStyle.active;
				button.BackgroundStyle = activeStyle;
			}
		}
		
		public void OnButtonDrawed(Button button, Rect area)
		{
			if (previousBackgroundStyles.ContainsKey(button))
			{
				button.BackgroundStyle = previousBackgroundStyles[button];
				previousBackgroundStyles.Remove(button);
			}
		}
	}

	/// <summary>
	/// A section view where the GUI tint color will be changed for active buttons.
	/// </summary>
	public class ButtonActiveColorView : IButtonBarSectionView
	{
		private IButtonActiveStrategy activeStrategy;
		private Color previousBackgroundColor;
		
		public ButtonActiveColorView(IButtonActiveStrategy activeStrategy)
		{
			this.activeStrategy = activeStrategy;
		}
		
		public void OnDrawingSection(ButtonBarSection section, Rect area)
		{
			// The colour is captured once per section; every button restores this value after
			// being drawn.
			previousBackgroundColor = GUI.backgroundColor;
		}
		
		public void OnDrawingButton(Button button, Rect area)
		{
			if (!activeStrategy.IsButtonActive(button))
			{
				// Inactive buttons are dimmed; active ones keep the current tint.
				GUI.backgroundColor = new Color(0.8f, 0.8f, 0.8f, 0.8f);
			}
		}
		
		public void OnButtonDrawed(Button button, Rect area)
		{
			GUI.backgroundColor = previousBackgroundColor;
		}
	}
	
	/// <summary>
	/// A section view where the specified Text style will be overridden for active buttons.
	/// </summary>
	public class ButtonActiveTextStyleView : IButtonBarSectionView
	{
		private IButtonActiveStrategy activeStrategy;
		
		private Dictionary<Button, GUIStyle> previousTextStyles = new Dictionary<Button, GUIStyle>();
		
		public ButtonActiveTextStyleView(IButtonActiveStrategy activeStrategy)
		{
			this.activeStrategy = activeStrategy;
		}
		
		public void OnDrawingSection(ButtonBarSection section, Rect area)
		{
			// Do nothing
		}
		
		public void OnDrawingButton(Button button, Rect area)
		{
			if (activeStrategy.IsButtonActive(button))
			{
				if (previousTextStyles.ContainsKey(button))
				{
					previousTextStyles.Remove(button);
				}

				previousTextStyles.Add(button, button.TextStyle);
				
				GUIStyle activeStyle = new GUIStyle(button.TextStyle);
				// Change normal to active style, so even if the button is not of type repeat, we will see the text state
				activeStyle.normal = activeStyle.active;
				button.TextStyle = activeStyle;
			}
		}
		
		public void OnButtonDrawed(Button button, Rect area)
		{
			if (previousTextStyles.ContainsKey(button))
			{
				button.TextStyle = previousTextStyles[button];
				previousTextStyles.Remove(button);
			}
		}
	}

	/// <summary>
	/// A button bar view which contains a list of sections with views and passes calls to all these sections.
	/// </summary>
	public class CompoundButtonBarSectionView : IButtonBarSectionView
	{
		private IButtonBarSectionView[] views;

		/// <summary>
		/// Views are called in array order for every hook, so the styles set by earlier views are
		/// seen by later ones.
		/// </summary>
		public CompoundButtonBarSectionView(IButtonBarSectionView[] views)
		{
			this.views = views;
		}

		public void OnDrawingSection(ButtonBarSection section, Rect area)
		{
			foreach ( IButtonBarSectionView view in views )
			{
				view.OnDrawingSection(section, area);
			}
		}

		public void OnDrawingButton(Button button, Rect area)
		{
			foreach ( IButtonBarSectionView view in views )
			{
				view.OnDrawingButton(button, area);
			}
		}

		public void OnButtonDrawed(Button button, Rect area)
		{
			foreach ( IButtonBarSectionView view in views )
			{
				view.OnButtonDrawed(button, area);
			}
		}
	}

	/// <summary>
	/// A view which will draw a progress indicator on top of buttons with an active progress.
	/// </summary>
	public class ButtonProgressView : IButtonBarSectionView
	{
		private const float marginFraction = 0.1f;

		private IButtonActiveStrategy inProgressStrategy;
		private LoadingAnimation loadAnimation;
		
		public ButtonProgressView(LoadingAnimation loadAnimation, IButtonActiveStrategy inProgressStrategy)
		{
			this.loadAnimation = loadAnimation;
			this.inProgressStrategy = inProgressStrategy;
		}
		
		public void OnDrawingSection(ButtonBarSection section, Rect area)
		{
			// Do nothing
		}
		
		public void OnDrawingButton(Button button, Rect area)
		{
			// Do nothing
		}
		
		public void OnButtonDrawed(Button button, Rect area)
		{
			if (inProgressStrategy.IsButtonActive(button))
			{
				float margin = area.height*marginFraction;
				// The height comes from the button rather than the area, so the indicator covers
				// only the button itself; the margin is 10% of the area height on every side.
				loadAnimation.Draw(new Rect(area.x + margin, area.y + margin, area.width - margin*2, button.Dimensions.y - margin*2));
			}
		}
	}
}
