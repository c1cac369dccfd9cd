/*
 * Records the object's local position at Start as its rest point and exposes it, with the
 * Transform, for float animation.
 */
using UnityEngine;

public class FloatAnimationTargetBehaviour : MonoBehaviour, IFloatAnimationTarget
{
	private Vector3 originPosition;
	
	
	private void Start()
	{
		originPosition = transform.localPosition;
	}


	public Vector3 OriginPosition
	{
		get
		{
			return originPosition;
		}
	}


	public Transform Transform
	{
		get
		{
			return transform;
		}
	}
}
