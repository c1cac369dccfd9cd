/*
 * Passes once the tutorial with the given ID exists in the TutorialSystem and is completed. The
 * tutorial is looked up on every check, so one added later is found, and an unknown ID does not
 * pass.
 */
using System;
public class TutorialCompletedCondition : ICondition {
	private TutorialModel tutorial;
    private readonly string tutorialID;
    private readonly TutorialSystem tutorialSystem;

    public TutorialCompletedCondition(TutorialSystem tutorialSystem, string tutorialID) {
        if(tutorialSystem == null) {
            throw new ArgumentNullException("tutorialSystem");
        }

		// An empty ID is also rejected with ArgumentNullException.
		if(string.IsNullOrEmpty(tutorialID)) {
			throw new ArgumentNullException("tutorialID");
		}

        this.tutorialSystem = tutorialSystem;
        this.tutorialID = tutorialID;
	}

	public bool Passes {
		get {
            return this.tutorialSystem.HasTutorial(this.tutorialID) && this.tutorialSystem.GetTutorial(this.tutorialID).IsCompleted;
		}
	}
}
