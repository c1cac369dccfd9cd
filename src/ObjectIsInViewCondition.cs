using System;
using UnityEngine;

/// <summary>
/// Passes while the given object is in front of the main camera and inside its viewport.
/// </summary>
public class ObjectIsInViewCondition : Condition
{
	/// <summary>
	/// Gets or sets the object to check.
	/// </summary>
	/// <value>The object to check.</value>
	public GameObject objectToCheck;

	/// <summary>
	/// Gets a value indicating whether this <see cref="ObjectIsInViewCondition"/> passes.
	/// </summary>
	/// <value><c>true</c> if passes; otherwise, <c>false</c>.</value>
	public override bool Passes
	{
		get
		{
			if (Camera.main == null)
				return false;

			// Viewport space runs 0 to 1 across the screen; z is distance along the camera's
			// forward axis.
			Vector3 viewPos = Camera.main.WorldToViewportPoint(objectToCheck.transform.position);
            // z > 0 excludes points behind the camera, which also project into the 0–1 range; only
            // the pivot is tested, not the bounds.
            return  (viewPos.z > 0 && new Rect(0, 0, 1 ,1).Contains(viewPos));
		}
	}

	protected void Awake()
	{
		if(objectToCheck == null)
			throw new ArgumentNullException("objectToCheck");
	}
}
