using System;

/// <summary>
/// Carries the ID of the tutorial a view asks to start.
/// </summary>
public class RequestStartTutorialEventArgs : EventArgs
{
	public RequestStartTutorialEventArgs (string tutorialID)
	{
		TutorialID = tutorialID;
	}

	public string TutorialID { get; private set; }
}
