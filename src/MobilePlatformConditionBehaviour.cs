using UnityEngine;

/// <summary>
/// Returns true if the application runs on a mobile platform
/// </summary>
public class MobilePlatformConditionBehaviour : Condition
{
	public override bool Passes
	{
		get
		{
			// Evaluated on every read; no caching.
			return Application.isMobilePlatform;
		}
	}
}
