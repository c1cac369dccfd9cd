/*
 * Base for Vector2 blends: holds the start and end values, both zero until set, and leaves the
 * progress curve to subclasses.
 */
using UnityEngine;

public abstract class Vector2BlendStrategy : IGenericBlendStrategy<Vector2>, IGenericBlender<Vector2>
{
	protected Vector2 fromVector;
	protected Vector2 toVector;

	public Vector2BlendStrategy()
    {
		fromVector = Vector2.zero;
		toVector = Vector2.zero;
	}

	public Vector2 FromValue
	{
		get{return fromVector;}
		set{fromVector = value;}
	}

	public Vector2 ToValue
	{
		get{return toVector;}
		set{toVector = value;}
	}

	public abstract Vector2 BlendValue (float progress);
}
