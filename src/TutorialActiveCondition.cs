/*
 * Passes while the given tutorial is active, reading TutorialModel.IsActive on every check.
 */
using System;

public class TutorialActiveCondition : ICondition {
	private TutorialModel tutorial;

	public TutorialActiveCondition(TutorialModel tutorial) {
		if(tutorial == null) {
			throw new ArgumentNullException("tutorial");
		}
		this.tutorial = tutorial;
	}

	public bool Passes {
		get {
			return this.tutorial.IsActive;
		}
	}

}
