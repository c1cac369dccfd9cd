using System;
using UnityEngine;

/// <summary>
/// Passes while the given object is active in the hierarchy.
/// </summary>
public class ObjectIsActiveCondition : Condition
{
	/// <summary>
	/// Gets or sets the object to be active.
	/// </summary>
	/// <value>The object to be active.</value>
	public GameObject objectToBeActive;

	/// <summary>
	/// Gets a value indicating whether this <see cref="ObjectIsActiveCondition"/> passes.
	/// </summary>
	/// <value><c>true</c> if passes; otherwise, <c>false</c>.</value>
	public override bool Passes
	{
		get
		{
			// activeInHierarchy is false when any parent is inactive, even if the object itself is
			// active.
			return objectToBeActive.activeInHierarchy;
		}
	}

	protected void Awake()
	{
		if(objectToBeActive == null)
			throw new ArgumentNullException("objectToBeActive");
	}
}
