/*
 * Base for blends between two stored poses; callers set the from and to values, then subclasses
 * map progress to a point between them.
 */
using UnityEngine;

public abstract class TransformationBlendStrategy : IPositionBlendStrategy, IRotationBlendStrategy, ITransformationBlendStrategy, ITransformationBlender
{	
	protected Vector3 fromPosition;
	protected Quaternion fromRotation;
	protected Vector3 toPosition;
	protected Quaternion toRotation;
	
	/// <summary>
	/// Unset ends default to the origin and identity rotation, so a blend with neither end set
	/// stays at the origin.
	/// </summary>
	public TransformationBlendStrategy()
	{
		fromPosition = Vector3.zero;
		fromRotation = Quaternion.identity;
		toPosition = Vector3.zero;
		toRotation = Quaternion.identity;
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

	public Vector3 ToPosition
	{
		get { return toPosition; }
		set { this.toPosition = value; }
	}
	
	public Quaternion ToRotation
	{
		get { return toRotation; }
		set { this.toRotation = value; }
	}

	public abstract Quaternion BlendRotation (float progress);
	public abstract Vector3 BlendPosition (float progress);
}
