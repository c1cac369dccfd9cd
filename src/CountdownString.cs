using System;
using UnityEngine;

/// <summary>
/// Enables the use of <see cref="CountDownBehaviour.TimeLeft"/> the form of a string.
/// </summary>
public class CountdownString : IString
{
	CountDownBehaviour countdown;
	
	/// <summary>
	/// Initializes a new instance of the <see cref="CountdownString"/> class.
	/// </summary>
	public CountdownString( CountDownBehaviour countdown )
	{
		if( countdown == null )
		{
			throw new ArgumentNullException("countdown");
		}

		this.countdown = countdown;
		// An empty format selects the plain seconds output in Text.
		this.TimeSpanFormat = string.Empty;
	}
	
	/// <summary>
	/// A format provider that converts <see cref="CountDownBehaviour"/>'s TimeLeft variable to a string
	/// Sample format "{00:00.00}"
	/// </summary>
	/// <value>The time span format.</value>
	public string TimeSpanFormat {
		get;
		set;
	}

	/// <summary>
	/// Evaluates the string containing the countdown.
	/// </summary>
	/// <value>The text.</value>
	public string Text {
		get {

			// With no format the whole seconds are shown, truncated toward zero, so 12.9 seconds
			// left shows "12".
			return string.IsNullOrEmpty( this.TimeSpanFormat ) ? ((int)this.countdown.TimeLeft.TotalSeconds).ToString() : string.Format( this.TimeSpanFormat, this.countdown.TimeLeft );

		}
	}
}
