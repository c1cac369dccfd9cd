using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Actives or deactivates one or more gameobjects after all conditions return true.
/// </summary>
public class ConditionallyActiveGameObjectsBehaviour : MonoBehaviour
{
	public List<GameObject> targetObject;
	public List<Condition> conditions = new List<Condition>();

	// Update is called once per frame
	void Update()
	{
		bool passes = true;

		foreach(Condition condition in conditions)
		{
			if (condition.Passes == false)
				passes = false;
		}

		// With no conditions every target is activated each frame; a null targetObject list throws
		// here.
		SetActive(passes);
	}

	void SetActive(bool active)
	{
        targetObject.ForEach(delegate(GameObject go)
		{
			go.SetActive(active);
		});
	}
}
