/*
 * Wraps ObjectRotationCondition so it can be set up from inspector fields, building it from those
 * fields on the first Passes call.
 */
using UnityEngine;

/// <summary>
/// Behaviour wrapper class for <c>ObjectRotationCondition</c>.
/// </summary>
public class ObjectRotationConditionBehaviour : Condition
{
	public ObjectRotationCondition.EAxis axis;
	public ObjectRotationCondition.EComparison comparison;
	public float angle;
	public Transform rotatedObject;
	public bool localAngles;

	private ObjectRotationCondition condition;

	public override bool Passes
	{
		get
		{
            // The condition is built once, so field changes after the first query have no effect.
            condition = condition ?? new ObjectRotationCondition(axis, comparison, angle, rotatedObject, localAngles);

			return condition.Passes;
		}
	}
}
