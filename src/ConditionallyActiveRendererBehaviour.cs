using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Will activate or deactivate renderer based on the given conditions.
/// </summary>
public class ConditionallyActiveRendererBehaviour : MonoBehaviour
{
	public Renderer render;
	public List<Condition> conditions = new List<Condition>();

	// Use this for initialization
	void Start()
	{
		if(render == null)
			throw new ArgumentNullException("render");

		// Starts hidden; the first Update with all conditions passing, or none listed, shows it.
		render.enabled = false;
	}
	
	// Update is called once per frame
	void Update()
	{
		bool active = true;
		for(int i = 0; i < conditions.Count; i++)
		{
			if (conditions[i].Passes == false)
				active = false;
		}

		// Assigned every frame, overriding changes made elsewhere.
		render.enabled = active;
	}
}
