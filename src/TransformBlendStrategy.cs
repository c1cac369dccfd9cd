/*
 * Base for blends from a stored start pose toward a live Transform, whose current position and
 * rotation subclasses read at blend time.
 */
using UnityEngine;

public abstract class TransformBlendStrategy :  ITransformBlendStrategy, ITransformationBlender
{	
	protected Vector3 fromPosition;
	protected Quaternion fromRotation;
	/// <summary>
	/// Starts null and must be assigned through ToTransform before any blend call.
	/// </summary>
	protected Transform toTransform;
	
	public TransformBlendStrategy()
	{
		fromPosition = Vector3.zero;
		fromRotation = Quaternion.identity;
	}

	public Vector3 FromPosition
	{
		get { return fromPosition; }
		set { this.fromPosition = value; }
	}
	
	public Quaternion FromRotation
	{
		get { return fromRotation; }
		set { this.fromRotation = value; }
	}

	public Transform ToTransform
	{
		get { return toTransform; }
		set { this.toTransform = value; }
	}

	public abstract Quaternion BlendRotation (float progress);
	public abstract Vector3 BlendPosition (float progress);
}
