/*
 * Latches to passing the first time the interactable raises its interaction event, then
 * unsubscribes, so it never goes back to false.
 */
using System;
using UnityEngine;

/// <summary>
/// Passes once after the given Interactable has been interacted once.
/// </summary>
/// 
public class InteractablePressedConditionBehaviour : Condition
{
	public InteractableModel interactableModel;

	private bool interacted;

	public override bool Passes
	{
		get
		{
			return interacted;
		}
	}
		
	private void Start()
	{
		if(interactableModel == null)
			throw new ArgumentNullException("interactableModel");

		// Interactions raised before Start runs are not seen.
		interactableModel.interactionEvent += HandleinteractionEvent;
	}

	private void HandleinteractionEvent(object sender, EventArgs e)
	{
		interacted = true;
		interactableModel.interactionEvent -= HandleinteractionEvent;
	}
}
