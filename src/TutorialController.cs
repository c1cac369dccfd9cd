/*
 * Owns a TutorialSystem and links it to one view at a time. SetTutorialSystemView detaches the
 * previous view, hands the new one the system and listens for its start requests, which start a
 * known tutorial by ID. Update, called by the owner each frame, updates the active tutorial. When
 * none is active, it then starts tutorials whose CanStart is true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TutorialController {
	private TutorialSystem tutorialSystem;
	private ITutorialSystemView tutorialSystemView;

	public TutorialController(ITutorialSystemView tutorialSystemView) {
        if(tutorialSystemView==null) {
            throw new ArgumentNullException("tutorialSystemView");
        }
        this.tutorialSystem = new TutorialSystem();
        this.SetTutorialSystemView(tutorialSystemView);
	}
	
	public TutorialSystem TutorialSystem {
		get {
			return this.tutorialSystem;
		}
	}

	public void SetTutorialSystemView(ITutorialSystemView tutorialSystemView) {
		if(tutorialSystemView == null) {
			throw new ArgumentNullException("tutorialSystemView");
        }
        // Detaching first removes the handler from the old view, so setting the same view again
        // does not add a second handler.
        this.UnsetTutorialSystemView();
        this.tutorialSystemView = tutorialSystemView;
        this.tutorialSystemView.SetTutorialSystem(this.tutorialSystem);
		this.tutorialSystemView.requestStartTutorialEvent += this.OnRequestTutorialStart;
	}

	public void UnsetTutorialSystemView() {
		if(this.tutorialSystemView != null) {
			this.tutorialSystemView.requestStartTutorialEvent -= this.OnRequestTutorialStart;
			this.tutorialSystemView.SetTutorialSystem(null);
            this.tutorialSystemView = null;
        }
	}

	private void OnRequestTutorialStart(object sender, RequestStartTutorialEventArgs e) {
        if(this.tutorialSystem.HasTutorial(e.TutorialID)) {
			this.tutorialSystem.StartTutorial(e.TutorialID);
		} else {
			Debug.Log("ITutorialSystemView requests invalid tutorial with handle: " + e.TutorialID);
		}
	}
	
    public void Update() {
        this.tutorialSystem.UpdateActiveTutorial();
        if(!this.tutorialSystem.HasActiveTutorial) {
	        // The loop does not stop after the first start, so whether several tutorials start in
	        // one pass depends on TutorialSystem.StartTutorial.
	        foreach(KeyValuePair<string, TutorialModel> tutorialPair in this.tutorialSystem.Tutorials) {
	            if(tutorialPair.Value.CanStart) {
                    this.tutorialSystem.StartTutorial(tutorialPair.Key);
	            }
	        }
	    }
    }
}
