using UnityEngine;

/// <summary>
/// Inverts the result of the given condition
/// </summary>
public class NegativeConditionBehaviour : Condition
{
	public Condition condition;

	public override bool Passes
	{
		get
		{
			// Throws if no condition is assigned.
			return !condition.Passes;
		}
	}

	void Awake()
	{
		
	}
}
