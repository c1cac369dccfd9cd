using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Enables the given component only while all conditions pass.
/// </summary>
public class ConditionallyActiveComponentBehaviour : MonoBehaviour
{
	public Behaviour component;
	public List<Condition> conditions = new List<Condition>();

	// Use this for initialization
	private void Start()
	{
		if(component == null)
			throw new ArgumentNullException("component");

		// Starts disabled; an empty condition list enables it on the first Update.
		component.enabled = false;
	}

	// Update is called once per frame
	private void Update()
	{
		bool active = true;
		for(int i = 0; i < conditions.Count; i++)
		{
			if (conditions[i].Passes == false)
				active = false;
		}

		// Written every frame, so any outside change to enabled is overridden on the next Update.
		component.enabled = active;
	}
}
