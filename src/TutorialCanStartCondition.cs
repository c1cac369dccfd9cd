/*
 * Passes whenever the given tutorial reports CanStart, that is, it is not completed and all its
 * start conditions pass; this is evaluated on each read.
 */
using System;

public class TutorialCanStartCondition : ICondition {
    private TutorialModel tutorial;

    public TutorialCanStartCondition(TutorialModel tutorial) {
        if(tutorial == null) {
            throw new ArgumentNullException("tutorial");
        }
        this.tutorial = tutorial;
    }

    public bool Passes {
        get {
            return this.tutorial.CanStart;
        }
    }
}
