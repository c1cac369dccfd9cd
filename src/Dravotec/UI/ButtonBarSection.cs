using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

namespace Dravotec.UI
{
	/// <summary>
	/// A section of a button bar with buttons that scrolls horizontally along with the other buttons in a section.
	/// <note>
	/// Section use a simple Touch ScrollView, so the area should not be larger then about 1/3rd of the screen.
	/// </note>
	/// </summary>
	public class ButtonBarSection : IButtonBarSection
	{
		private List<Button> buttons = new List<Button>();
		/// <summary>
		/// Scrolls horizontally only.
		/// </summary>
		private TouchScrollView scrollView = new TouchScrollView(true, false);
		private float buttonMarginFraction = 0.02f;
		
		
		public ButtonBarSection(ButtonBarSectionButtonAlignments alignment)
		{
			DrawSection = true;
			ButtonAlignment = alignment;
			OutsideBoundsDragResistance = 0.1f;
			AllowScrollOutsideBounds = false;
			
			if (alignment == ButtonBarSectionButtonAlignments.EXACT_FIT)
			{
				// Exact-fit sections are sized to their content, so horizontal scrolling is
				// switched off.
				scrollView.AllowHorizontalScrolling = false;
			}
		}

		/// <summary>
		/// Gets or sets the button bar section's on screen area.
		/// </summary>
		public Rect DrawArea { get; set; }

		/// <summary>
		/// Gets or sets whether the section should draw its backgorund and buttons or not.
		/// </summary>
		/// <value>
		/// Whether the section should draw its backgorund and buttons or not.
		/// </value>
		public bool DrawSection { get; set; }

		public float ScrollBarSizeFraction
		{
			get { return scrollView.ScrollbarSizeFract; }
			set { scrollView.ScrollbarSizeFract = value; }
		}

		/// <summary>
		/// Gets or sets the how the buttons in this section should be horizontally aligned within the section's area.
		/// </summary>
		/// <value>
		/// The section's button alignment.
		/// </value>
		public ButtonBarSectionButtonAlignments ButtonAlignment { get; set; }

		/// <summary>
		/// Gets or sets the top margin fraction.
		/// </summary>
		public float TopMarginFraction { get; set; }

		/// <summary>
		/// Gets or sets the background style.
		/// </summary>
		/// <value>
		/// The background style.
		/// </value>
		public string BackgroundStyle { get; set; }

		public float ButtonMarginFraction
		{
			get { return buttonMarginFraction; }
			set { buttonMarginFraction = value; }
		}

		/// <summary>
		/// Gets or sets how much harder it is to drag outside of the scroll bounds.
		/// </summary>
		/// <value>
		/// The drag resistance factor.
		/// </value>
		public float OutsideBoundsDragResistance
		{
			get { return scrollView.OutsideBoundsDragResistanceFactor; }
			set { scrollView.OutsideBoundsDragResistanceFactor = value; }
		}
		
		/// <summary>
		/// Gets or sets whether the section can scroll outside of the button area defined bounds.
		/// </summary>
		/// <value>
		/// Whether the section can scroll outside of the button area defined bounds.
		/// </value>
		public bool AllowScrollOutsideBounds
		{
			get { return scrollView.AllowScrollOutsideBounds; }
			set { scrollView.AllowScrollOutsideBounds = value; }
		}

		public float ButtonPaddingFraction { get; set; }
		
		public virtual ReadOnlyCollection<Button> Buttons
		{
			get { return buttons.AsReadOnly(); }
		}

		/// <summary>
		/// Gets or sets the view that modifies how this section and its buttons are drawn.
		/// </summary>
		public IButtonBarSectionView View { get; set; }
		
		/// <summary>
		/// Width used by the bar for exact-fit sections: every button with a margin on each side,
		/// an outer margin on each side, and padding between buttons, as TotalWidth counts them.
		/// </summary>
		public float Width
		{
			get
			{
				float width = 0;
				float margin = Screen.height*buttonMarginFraction;
				float padding = Screen.height*ButtonPaddingFraction;
				foreach (var button in buttons)
				{
					width += button.Dimensions.x + margin*2;
				}
				
				width += margin*2;
				
				width += Mathf.Max(0, buttons.Count - 1) * padding;
				
				return width;
			}
		}

		/// <summary>
		/// Add the given button to the section.
		/// </summary>
		/// <param name='button'>
		/// The button to add.
		/// </param>
		public void AddButton(Button button)
		{
			buttons.Add(button);
		}
		
		/// <summary>
		/// Remove the given button from the section.
		/// </summary>
		/// <param name='button'>
		/// The button to remove.
		/// </param>
		public void RemoveButton(Button button)
		{
			buttons.Remove(button);
		}

		/// <summary>
		/// Sorts the buttons in the section using the given comparison.
		/// </summary>
		/// <param name='comparison'>
		/// The comparison to use.
		/// </param>
		public void SortButtons(Comparison<Button> comparison)
		{
			buttons.Sort(comparison);
		}
		
		/// <summary>
		/// Removes all buttons in the section.
		/// </summary>
		public void ClearButtons()
		{
			buttons.Clear();
		}

		/// <summary>
		/// Draws this, including all contained enabled buttons.
		/// </summary>
		public void Draw()
		{
			if (View != null)
			{
				View.OnDrawingSection(this, DrawArea);
			}
			
			if (BackgroundStyle != null)
			{
				GUI.Label(DrawArea, GUIContent.none, (GUIStyle)BackgroundStyle);
			}

			scrollView.Draw(DrawArea, DrawScrollViewContent,
				GUI.skin.horizontalScrollbarThumb, GUI.skin.verticalScrollbarThumb, null, null);
		}

		/// <summary>
		/// Updates this.
		/// </summary>
		public void Update()
		{
			scrollView.Update();
		}

		/// <summary>
		/// Focuses the given button, scrolling to it if needed.
		/// </summary>
		/// <param name='button'>
		/// The button to focus.
		/// </param>
		public void FocusButton(Button button)
		{
			Vector2 buttonPosition = ButtonPosition(button);
			// Only the horizontal span matters for scrolling; the height is given as zero.
			scrollView.ScrollToFitAreaAbsolute(new Rect(buttonPosition.x, 0f, button.Dimensions.x, 0f),
				TouchScrollView.ScrollBlendType.FAST_TO_SLOW, 0.5f);
		}

		/// <summary>
		/// Gets the given button's rectangle on the screen.
		/// </summary>
		/// <returns>
		/// The button's screen rectangle.
		/// </returns>
		/// <param name='button'>
		/// The button to get the rectangle of.
		/// </param>
		public Rect GetButtonScreenRect(Button button)
		{
			Vector2 buttonPosition = ButtonPosition(button);
			// Maps content coordinates to the view, then offsets by the draw area to get screen
			// coordinates.
			Rect ret = scrollView.GetViewRectFromContentRect(new Rect(buttonPosition.x, buttonPosition.y,
					button.Dimensions.x, button.Dimensions.y), true);

            // Add the draw area location
            ret.x += DrawArea.x;
            ret.y += DrawArea.y;

            return ret;
		}
		
		/// <summary>
		/// Used to draw the contents of the scroll view.
		/// </summary>
		private Vector2 DrawScrollViewContent(Rect area)
		{
			// The content is at least as wide as the area, so short content is not scrolled and
			// can be aligned within the area.
			float totalWidth = TotalWidth();

			for (int i = 0; i < buttons.Count; ++i)
			{
				Button button = buttons[i];
				Vector2 buttonPosition = ButtonPosition(button);
				Rect buttonRect = new Rect(buttonPosition.x, buttonPosition.y, button.Dimensions.x, button.Dimensions.y);
				if (View != null)
				{
					// The view hooks wrap every button draw so a view can change a style before
					// the draw and restore it afterwards.
					View.OnDrawingButton(button, buttonRect);
				}

				// While the user drags the scroll view, presses do not trigger buttons.
				button.Draw(buttonPosition, !scrollView.IsDragging);
				if (View != null)
				{
					View.OnButtonDrawed(button, buttonRect);
				}
			}

			return new Vector2(Mathf.Max(totalWidth, area.width), area.height);
		}

		/// <summary>
		/// Outer margins plus a margin pair per button, padding between buttons and the button
		/// widths; e.g. 2 buttons of 100 px with 10 px margins and 5 px padding give 20 + 40 + 5 +
		/// 200 = 265 px.
		/// </summary>
		private float TotalWidth()
		{
			float margin = Screen.height*buttonMarginFraction;
			float padding = Screen.height*ButtonPaddingFraction;
			
			float totalWidth = 0;
			
			totalWidth += margin*2;
			
			totalWidth += (margin*2)*buttons.Count;
			
			totalWidth += padding * Mathf.Max(0, buttons.Count-1);
			
			for (int i = 0; i < buttons.Count; ++i)
			{
				totalWidth += buttons[i].Dimensions.x;
			}
			
			return totalWidth;
		}

		private Vector2 ButtonPosition(Button button)
		{
			float topMargin = Screen.height*TopMarginFraction;
			float margin = Screen.height*buttonMarginFraction;
			float padding = Screen.height*ButtonPaddingFraction;
			
			float totalWidth = TotalWidth();
			
			float totalWidthWithoutMargins = DrawArea.width;
			
			// Extra space left when the content is narrower than the area; zero when it overflows,
			// in which case all alignments start at the left.
			float remainingWidth = Mathf.Max(0.0f, totalWidthWithoutMargins - totalWidth);
			
			float buttonX = 0;
			switch (ButtonAlignment)
			{
			// Exact-fit sections are centred like stretch-centre ones; STRETCH_ALIGN_LEFT and
			// unknown alignments start at the left.
			case ButtonBarSectionButtonAlignments.EXACT_FIT:
			case ButtonBarSectionButtonAlignments.STRETCH_ALIGN_CENTER:
				buttonX += remainingWidth * 0.5f;
				break;
			case ButtonBarSectionButtonAlignments.STRETCH_ALIGN_RIGHT:
				buttonX += remainingWidth;
				break;
			}
			
			buttonX += margin;
			
			for (int i = 0; i < buttons.Count; ++i)
			{
				Button bt = buttons[i];

				if (bt != button)
				{
					buttonX += (bt.Dimensions.x + (margin*2));
					
					// i is always below the count, so padding is added after every button except
					// the first.
					if (i > 0 && i < buttons.Count) // Don't add Starting and trailing padding even if it is assigned
					{
						buttonX += padding;
					}
				}
				else
				{
					buttonX += margin;
					
					if (i > 0 && i < buttons.Count) // Don't add Starting and trailing padding even if it is assigned
					{
						buttonX += padding;
					}
					
					return new Vector2(buttonX, topMargin);
				}
			}

			// A button that is not in this section gets the origin.
			return new Vector2();
		}
	}
}
