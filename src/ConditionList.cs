using System.Collections.Generic;

/// <summary>
/// Passes when all conditions pass, or when any passes if <c>trueIfAnyPasses</c> is set.
/// </summary>
/// 
public class ConditionList : Condition
{
	public bool trueIfAnyPasses;
	public List<Condition> conditions = new List<Condition> ();

	/// <summary>
	/// Gets a value indicating whether this <see cref="ConditionList"/> passes.
	/// </summary>
	/// <value><c>true</c> if passes; otherwise, <c>false</c>.</value>
	public override bool Passes
	{
		// In all-mode an empty list passes; in any-mode an empty list also passes, since passes
		// stays true.
		get
		{
			bool passes = true;

			foreach(Condition condition in conditions)
			{
				if (condition.Passes)
				{
					// Returns at the first pass in any-mode; in any-mode with a non-empty list
					// where none pass, false is returned.
					if(trueIfAnyPasses)
						return true;
				}
				else
					passes = false;
			}

			return passes;
		}
	}
}
