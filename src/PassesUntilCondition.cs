/*
 * Latches on when condition passes and stays on until clearPassesCondition passes, re-evaluated
 * once per frame.
 */
using UnityEngine;
using System;

public class PassesUntilCondition : Condition
{
	public Condition condition;
	public Condition clearPassesCondition;

	private bool passes = false;

	protected void Start()
	{
		if (condition == null)
			throw new ArgumentNullException("condition");

		if (clearPassesCondition == null)
			throw new ArgumentNullException("clearPassesCondition");
	}

	public override bool Passes
	{
		get
		{
			return passes;
		}
	}

	void Update()
	{
		// While latched, only the clear condition matters.
		passes = passes ? !clearPassesCondition.Passes : condition.Passes;
	}
}
