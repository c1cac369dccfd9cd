using UnityEngine;
using System;

/// <summary>
/// Returns true if either of the given conditions returns true
/// </summary>
public class OrConditionBehaviour : Condition
{
	public Condition leftHandCondition;
	public Condition rightHandCondition;

	public override bool Passes
	{
		get
		{
			// Short-circuits: the right side is not evaluated when the left passes.
			return leftHandCondition.Passes || rightHandCondition.Passes;
		}
	}

	void Awake()
	{
		if(leftHandCondition == null)
			throw new ArgumentNullException("leftHandCondition");

		if(rightHandCondition == null)
			throw new ArgumentNullException("rightHandCondition");
	}
}
