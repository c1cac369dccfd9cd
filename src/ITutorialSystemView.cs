/*
 * A view that is given a TutorialSystem and raises an event requesting that a tutorial start.
 */
using System;

public interface ITutorialSystemView {
	event EventHandler<RequestStartTutorialEventArgs> requestStartTutorialEvent;
	
	void SetTutorialSystem(TutorialSystem tutorialSystem);
}
