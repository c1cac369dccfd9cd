using UnityEngine;

/// <summary>
/// Returns true if the current platform is equal to the given one
/// </summary>
public class CurrentPlatformConditionBehaviour : Condition
{
	public RuntimePlatform queryPlatform;

	public override bool Passes
	{
		get
		{
			// Exact match against a single RuntimePlatform value.
			return Application.platform == queryPlatform;
		}
	}
}
