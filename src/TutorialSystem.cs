using System;
using System.Collections.Generic;

/// <summary>
/// Holds the tutorials by ID with their effects and keeps track of the one active tutorial. A
/// tutorial stops being active when it stops itself, and starting another one replaces it.
/// </summary>
public class TutorialSystem {
	public event EventHandler<EventArgs> activeTutorialChangedEvent;

	private readonly Dictionary<string, TutorialModel> tutorials = new Dictionary<string, TutorialModel>();
	private readonly Dictionary<string, List<ITutorialEffect>> tutorialEffects = new Dictionary<string, List<ITutorialEffect>>();
	private TutorialModel activeTutorial;

	public IEnumerable<KeyValuePair<string, TutorialModel>> Tutorials {
		get {
			return this.tutorials;
		}
	}

	public bool HasActiveTutorial {
		get {
			return this.activeTutorial != null;
		}
	}

	public TutorialModel ActiveTutorial {
		get {
			return this.activeTutorial;
		}
	}

	public void AddTutorial(TutorialModel tutorial, List<ITutorialEffect> effects) {
		if(tutorial == null) {
			throw new ArgumentNullException("tutorial");
		}
		if(effects == null) {
			throw new ArgumentNullException("effects");
		}
		if(this.tutorials.ContainsKey(tutorial.ID)) {
			throw new ArgumentException(string.Format("Cannot add tutorial with the ID {0} since a tutorial with that ID is already added.", tutorial.ID));
		}

		this.tutorials.Add(tutorial.ID, tutorial);
		this.tutorialEffects.Add(tutorial.ID, new List<ITutorialEffect>(effects));
		tutorial.tutorialStoppedEvent += this.OnTutorialStopped;
	}

	public bool HasTutorial(string tutorialID) {
		return this.tutorials.ContainsKey(tutorialID);
	}

	public TutorialModel GetTutorial(string tutorialID) {
		if(!this.tutorials.ContainsKey(tutorialID)) {
			throw new ArgumentException(string.Format("Cannot retrieve tutorial with the ID {0} since no tutorial with that ID is added.", tutorialID));
		}

		return this.tutorials[tutorialID];
	}

	/// <summary>
	/// A tutorial that is active already stays as it is. Another active tutorial is stopped first,
	/// which counts as finishing it.
	/// </summary>
	public void StartTutorial(string tutorialID) {
		TutorialModel tutorial = this.GetTutorial(tutorialID);
		if(tutorial == this.activeTutorial) {
			return;
		}

		TutorialModel previousTutorial = this.activeTutorial;
		this.SetActiveTutorialEffects(false);
		this.activeTutorial = null;
		if(previousTutorial != null && previousTutorial.IsActive) {
			previousTutorial.StopTutorial();
		}

		tutorial.StartTutorial();
		this.activeTutorial = tutorial;
		this.SetActiveTutorialEffects(true);

		EventHelper.RaiseEvent(this, this.activeTutorialChangedEvent);
	}

	/// <summary>
	/// Lets the active tutorial check its complete condition; completing it stops it.
	/// </summary>
	public void UpdateActiveTutorial() {
		if(this.activeTutorial != null) {
			this.activeTutorial.Update();
		}
	}

	public void ClearTutorials() {
		if(this.activeTutorial != null) {
			this.ClearActiveTutorial();
		}

		foreach(TutorialModel tutorial in this.tutorials.Values) {
			tutorial.tutorialStoppedEvent -= this.OnTutorialStopped;
		}
		this.tutorials.Clear();
		this.tutorialEffects.Clear();
	}

	private void SetActiveTutorialEffects(bool enabled) {
		if(this.activeTutorial == null) {
			return;
		}

		foreach(ITutorialEffect effect in this.tutorialEffects[this.activeTutorial.ID]) {
			if(enabled) {
				effect.OnViewEnabled();
			} else {
				effect.OnViewDisabled();
			}
		}
	}

	private void ClearActiveTutorial() {
		this.SetActiveTutorialEffects(false);
		this.activeTutorial = null;

		EventHelper.RaiseEvent(this, this.activeTutorialChangedEvent);
	}

	private void OnTutorialStopped(object sender, EventArgs e) {
		if(sender == this.activeTutorial) {
			this.ClearActiveTutorial();
		}
	}
}
