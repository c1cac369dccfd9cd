using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An active game object will be set to inactive, if the specified conditions are not true.
/// </summary>
public class ConditionallyActiveGameObjectBehaviour : MonoBehaviour
{
	public GameObject targetObject;
	public List<Condition> conditions = new List<Condition>();

	private void Awake()
	{
		// Checked in Awake so a missing target fails at load rather than on every Update.
		if(targetObject == null)
			throw new ArgumentNullException();
	}

	// Update is called once per frame
	void Update()
	{
		bool passes = true;

		foreach(Condition condition in conditions)
		{
			if (condition.Passes == false)
				passes = false;
		}

		// Called every frame; if the target is this object or one of its parents, deactivating it
		// also stops this Update, so it cannot turn back on.
		SetActive(passes);
	}

	void SetActive(bool active)
	{
		targetObject.SetActive(active);
	}
}
