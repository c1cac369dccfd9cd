using UnityEngine;

/// <summary>
/// Returns true if the application runs on a console platform
/// </summary>
public class IsConsoleConditionBehaviour : Condition
{
	public override bool Passes
	{
		get
		{
			// Evaluated on every read; no caching.
			return Application.isConsolePlatform;
		}
	}
}
