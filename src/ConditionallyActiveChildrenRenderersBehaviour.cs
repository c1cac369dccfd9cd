using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Activates child renderers only if all considtions are true.
/// </summary>
public class ConditionallyActiveChildrenRenderersBehaviour : MonoBehaviour
{
	public List<Condition> conditions = new List<Condition>();

	private Renderer[] chilrenRenderers;
	private bool previouslyActive = false;

	// Use this for initialization
	void Start()
	{
		// Collected once, so renderers added as children after Start are never toggled.
		chilrenRenderers = GetComponentsInChildren<Renderer>();
		// Starts hidden; previouslyActive is false, so the first Update that sees all conditions
		// pass shows them.
		SetActive(previouslyActive);
	}
	
	// Update is called once per frame
	void Update()
	{
		bool active = true;
		foreach(Condition condition in conditions)
		{
			if (condition.Passes == false)
				active = false;
		}

		// Only writes on a change, so other scripts may toggle the renderers between changes
		// without being overridden every frame.
		if(active != previouslyActive)
		{
			previouslyActive = active;
			SetActive(active);
		}
	}

	void SetActive(bool active)
	{
		for(int i = 0; i < chilrenRenderers.Length; i++)
		{
			chilrenRenderers[i].enabled = active;
		}
	}
}
