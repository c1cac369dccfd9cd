using UnityEngine;

namespace Dravotec.UI
{
	/// <summary>
	/// Defines a button with an icon and optional text.
	/// </summary>
	public class Button
	{
		/// <summary>
		/// A delegate for when a button is pressed.
		/// </summary>
		public delegate void ButtonPushedCallback(Button button);
		
		/// <summary>
		/// The button's width fraction.
		/// </summary>
		protected float widthFraction;
		
		/// <summary>
		/// The button's height fraction.
		/// </summary>
		protected float heightFraction;
		protected float indicatorSizeFract = 0.5f;
		protected float indicatorOffsetFract;
		
		/// <summary>
		/// Whether the text should be rendered below or on top of the button.
		/// </summary>
		protected bool textBelowButton;
		protected bool isHoveringButton;
		
		/// <summary>
		/// The anchoring of the small round indicator on this button.
		/// </summary>
		protected GUIHelper.IndicatorAnchor indicatorAnchor = GUIHelper.IndicatorAnchor.ANCHOR_TOPRIGHT;
		
		/// <summary>
		/// The callback this button will fire when pressed.
		/// </summary>
		protected ButtonPushedCallback callback;
		
		/// <summary>
		/// Creates a new button.
		/// </summary>
		/// <param name='text'>
		/// The button text's as an IString, this can be overridden to provide dynamic text.
		/// </param>
		/// <param name='icon'>
		/// The button icon's.
		/// </param>
		/// <param name='backgroundStyle'>
		/// The button's background GUI style.
		/// </param>
		/// <param name='textStyle'>
		/// The button text's GUI style.
		/// </param>
		/// <param name='widthFraction'>
		/// The button's width in fraction of the views height.
		/// </param>
		/// <param name='heightFraction'>
		/// The button's height in fraction of the views height.
		/// </param>
		/// <param name='textBelowButton'>
		/// Whether the text should be rendered below or on top of the button.
		/// </param>
		/// <param name='callback'>
		/// The callback this button will fire when pressed.
		/// </param>
		public Button(IString text, Texture2D icon, GUIStyle backgroundStyle, GUIStyle textStyle,
		              float widthFraction, float heightFraction, bool textBelowButton, ButtonPushedCallback callback)
		{
			Text = text;
			Icon = icon;
			BackgroundStyle = backgroundStyle;
			TextStyle = textStyle;
			this.widthFraction = widthFraction;
			this.heightFraction = heightFraction;
			this.textBelowButton = textBelowButton;
			this.callback = callback;
		}
		
		/// <summary>
		/// Gets or sets the button's text.
		/// </summary>
		/// <value>
		/// The text or null if there is no text for this state.
		/// </value>
		public virtual IString Text { get; set; }
		
		public Vector2 Dimensions
		{
			get
			{
				// Both sides scale with the screen height, so the button keeps its proportions on
				// any aspect ratio; e.g. a 0.1 width fraction on a 1080 px screen gives 108 px.
				return new Vector2(Screen.height * widthFraction, Screen.height * heightFraction);
			}
		}
		
		/// <summary>
		/// Gets or sets the button's icon.
		/// </summary>
		/// <value>
		/// The icon or null if there is no icon for this state.
		/// </value>
		public Texture2D Icon { get; set; }
		
		/// <summary>
		/// Whether the button is disabled or not.
		/// </summary>
		public bool Disabled { get; set; }
		
		public bool TextBelowButton
		{
			get { return textBelowButton; }
		}
		
		/// <summary>
		/// How much padding should be applied between the button and the below button text.
		/// </summary>
		public float ButtonTextBelowPadding { get; set; }
		
		public bool IsRepeatButton { get; set; }
		
		public bool IsHoveringButton
		{
			get { return isHoveringButton; }
		}
		
		/// <summary>
		/// Gets or sets the GUI background style.
		/// </summary>
		/// <value>
		/// The GUI background style.
		/// </value>
		public GUIStyle BackgroundStyle {get; set;}
		
		/// <summary>
		/// Gets or sets the GUI text style.
		/// </summary>
		/// <value>
		/// The GUI text style.
		/// </value>
		public GUIStyle TextStyle {get; set;}

		/// <summary>
		/// Gets or sets the GUI style of a small round indicator displayed on the button.
		/// </summary>
		public GUIStyle IndicatorStyle { get; set; }

		/// <summary>
		/// Gets or sets the text in a small round indicator displayed on the button.
		/// </summary>
		public string IndicatorText { get; set; }

		/// <summary>
		/// The size of the icon indicator in fractions of the icon size.
		/// </summary>
		public float IndicatorSizeFract
		{
			get { return indicatorSizeFract; }
			set { indicatorSizeFract = value; }
		}
		
		/// <summary>
		/// The offset of the icon indicator in fractions of the icon size.
		/// </summary>
		public float IndicatorOffsetFract
		{
			get { return indicatorOffsetFract; }
			set { indicatorOffsetFract = value; }
		}
		
		/// <summary>
		/// The indicator anchor.
		/// </summary>
		public GUIHelper.IndicatorAnchor IndicatorAnchor
		{
			get { return indicatorAnchor; }
			set { indicatorAnchor = value; }
		}

		/// <summary>
		/// Draws the button.
		/// </summary>
		/// <param name='position'>
		/// The button's screen position.
		/// </param>
		/// <param name='respondToPush'>
		/// Whether the button should fire its callback when pressed.
		/// </param>
		public virtual void Draw(Vector2 position, bool respondToPush)
		{
			bool buttonPressed = false;
			
			bool prevGuiEnabled = GUI.enabled;
			Rect area = new Rect(position.x, position.y, Dimensions.x, Dimensions.y);
			// The button is disabled if either it or the surrounding GUI is; the previous
			// GUI.enabled is put back after drawing so later controls are not affected.
			GUI.enabled = GUI.enabled && !Disabled;

			// Run regular of Indicator layout function based on the status of Text and Indicator
			if (IndicatorStyle != null)
			{
				if (TextBelowButton)
				{
					Vector2 textPosition;
					// The text below the button is given the button width plus the padding as its
					// width; the position it reports is not used here.
					buttonPressed = GUIHelper.IconIndicatorButtonTextBelow(area, out textPosition,
						Icon, (Text != null ? Text.Text : null), new RectOffset(), BackgroundStyle, TextStyle, IndicatorStyle,
						IndicatorAnchor, new Vector2(IndicatorSizeFract, IndicatorSizeFract),
						new Vector2(IndicatorOffsetFract, IndicatorOffsetFract), IndicatorText, IsRepeatButton,
						0f, Dimensions.x + ButtonTextBelowPadding, 0f);
				}
				else
				{
					buttonPressed = GUIHelper.IconIndicatorButton(area, Icon, (Text != null ? Text.Text : null),
						new RectOffset(), BackgroundStyle, TextStyle, IndicatorStyle,
						IndicatorAnchor, new Vector2(IndicatorSizeFract, IndicatorSizeFract),
						new Vector2(IndicatorOffsetFract, IndicatorOffsetFract), IndicatorText,
						IsRepeatButton);
				}
			}
			else
			{
				if (TextBelowButton)
				{
					// The text position output is required by the helper but not needed here.
					Vector2 textPosition;
					buttonPressed = GUIHelper.IconButtonTextBelow(area, out textPosition, Icon, (Text != null ? Text.Text : null),
						new RectOffset(), BackgroundStyle, TextStyle, IsRepeatButton,
						0f, Dimensions.x + ButtonTextBelowPadding, 0f);
				}
				else
				{
					buttonPressed = GUIHelper.IconButton(area, Icon, (Text != null ? Text.Text : null),
						new RectOffset(), BackgroundStyle, TextStyle, IsRepeatButton);
				}
			}
			
			GUI.enabled = prevGuiEnabled;
			// The callback fires only when a push should be honoured, e.g. not while the enclosing
			// scroll view is being dragged. It must be set whenever the button can be pressed.
			if (buttonPressed && respondToPush)
			{
				callback(this);
			}
		}
	}
}
