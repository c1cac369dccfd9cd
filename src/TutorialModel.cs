/*
 * Holds a tutorial's content and its lifecycle state. CanStart requires that the tutorial is not
 * completed and that every start condition passes. StartTutorial makes it active. Update, polled
 * by its owner, stops it once completeCondition passes, which marks it completed and raises the
 * stopped event and then the completed event. A stopped tutorial is marked completed, so CanStart
 * stays false until StartTutorial is called directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialModel {
    public event EventHandler<EventArgs> tutorialStartedEvent;
    public event EventHandler<EventArgs> tutorialStoppedEvent;
    public event EventHandler<EventArgs> tutorialCompletedEvent;
    public event EventHandler<EventArgs> tutorialResetEvent;
    /// <summary>
    /// The constructor replaces this with a copy of the caller's list, so later changes to that
    /// list have no effect.
    /// </summary>
    private readonly List<ICondition> startConditions = new List<ICondition>();
    private readonly ICondition completeCondition;

    /// <summary>
    /// All arguments here are required. Description and sprite are optional and set through the
    /// longer overloads.
    /// </summary>
    public TutorialModel(string ID, IString title, TutorialSpriteStringContainer[] tutorialMessages, ICondition completeCondition, List<ICondition> startConditions) {
        if(string.IsNullOrEmpty(ID)) {
            throw new System.ArgumentNullException("ID");
        }
        if(title == null) {
            throw new System.ArgumentNullException("title");
        }
        if(tutorialMessages == null) {
            throw new System.ArgumentNullException("tutorialMessages");
        }
		if(completeCondition == null) {
			throw new System.ArgumentNullException("completeCondition");
		}
		if(startConditions == null) {
			throw new System.ArgumentNullException("startConditions");
		}      
		this.ID = ID;
		this.Title = title;
		this.TutorialMessages = tutorialMessages;
        this.completeCondition = completeCondition;
		this.startConditions = new List<ICondition>(startConditions);
		this.IsActive = false;
		this.IsCompleted = false;
	}

    public TutorialModel(string ID, IString title, TutorialSpriteStringContainer[] tutorialMessages, ICondition completeCondition, List<ICondition> startConditions, IString description) : this(ID, title, tutorialMessages, completeCondition, startConditions) {
		this.Description = description;
	}

	public TutorialModel(string ID, IString title, TutorialSpriteStringContainer[] tutorialMessages, ICondition completeCondition, List<ICondition> startConditions, IString description, Sprite sprite)  : this(ID, title, tutorialMessages, completeCondition, startConditions, description) {
        this.Sprite = sprite;
    }

	public string ID {get; private set; }
	public Sprite Sprite { get; private set; }
	public IString Title { get; private set; }
	public IString Description { get; private set; }
	public TutorialSpriteStringContainer[] TutorialMessages { get; private set; }
	public bool IsActive { get; private set; }
	public bool IsCompleted { get; private set; }
	public bool CanStart { 
		get {
            // With no start conditions, this is true whenever the tutorial is not completed.
            return !this.IsCompleted && this.startConditions.Find(delegate(ICondition obj) { return !obj.Passes; }) == null;
        }
    }
	public bool StartsQueued { 
		get {
            // This compares exact types, so a subclass of TutorialCompletedCondition does not
            // count.
            return this.startConditions.Find(delegate(ICondition obj) { return obj.GetType() == typeof(TutorialCompletedCondition); }) != null;
		}
	}
	public bool HasDescription {
		get {
			return this.Description != null;
		}
	}

    public bool HasSprite {
        get {
            return this.Sprite != null;
        }
    }

    /// <summary>
    /// Starting clears IsCompleted, so a completed tutorial can be started again directly even
    /// though CanStart is false for it.
    /// </summary>
    public void StartTutorial() {
        if(this.IsActive) {
			throw new InvalidOperationException("Tutorial already active");
		}		

        this.IsActive = true;
        this.IsCompleted = false;

        EventHelper.RaiseEvent(this, this.tutorialStartedEvent);
	}

	public void StopTutorial() {
        // Stopping requires an active tutorial and always marks it completed, whether or not
        // completeCondition passed.
        if(!this.IsActive) {
			throw new InvalidOperationException("Tutorial already active");
		}
        
		this.IsActive = false;
		this.IsCompleted = true;

        EventHelper.RaiseEvent(this,this.tutorialStoppedEvent);
	}
	
	public void Update() {
		// Inactive tutorials skip the condition check. When it passes, the stopped event is raised
		// before the completed event.
		if(this.IsActive && this.completeCondition.Passes) {
            this.StopTutorial();
            EventHelper.RaiseEvent(this,this.tutorialCompletedEvent);
		}
	}
}
