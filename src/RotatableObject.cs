/*
 * Turns its transform over time to a target local rotation and reports when done.
 * RotateToLocalEuler sets the target and a duration equal to the largest per-axis angle gap
 * divided by degreesPerSecond. Update blends from start to target each frame. On arrival, or on
 * FinishRotating, doneEvent is raised and the object is set active or inactive as requested.
 */
using UnityEngine;

public class RotatableObject : MonoBehaviour
{
	private float rotationSecondsLeft;
	private float rotationSeconds;
	private bool activeStateAfterRotation;

	public Vector3 rotationOnStart = Vector3.zero;
	public float degreesPerSecond = 90;

	private Vector3 startDegrees = Vector3.zero;

	public event ContextEventHandler<RotatableObject> doneEvent;
	
	public bool IsRotating
	{
		get
		{
			return rotationSecondsLeft > 0;
		}
	}

	public Vector3 TargetDegrees
	{
		get;
		private set;
	}


	private void Start()
	{
		transform.localRotation = Quaternion.Euler( rotationOnStart );
	}
	
	
	public void RotateToLocalEuler( Vector3 localEulerAngles, bool activeStateAfterRotation )
	{
		this.activeStateAfterRotation = activeStateAfterRotation;
		TargetDegrees = localEulerAngles;
		startDegrees = transform.localEulerAngles;

		// Example: from (0,0,0) to (0,90,180) at 90 degrees per second, the largest gap is 180,
		// giving 2 seconds.
		float maxDistance = Mathf.Max( new float[] { Mathf.Abs( TargetDegrees.x - startDegrees.x ), Mathf.Abs( TargetDegrees.y - startDegrees.y ), Mathf.Abs( TargetDegrees.z - startDegrees.z ) } );

		// A target equal to the start gives 0 s, so Update never runs the turn and it is
		// finished here at once.
		rotationSeconds = maxDistance / degreesPerSecond;
		rotationSecondsLeft = rotationSeconds;
		if ( rotationSecondsLeft <= 0 )
		{
			FinishRotating();
		}
	}
	
	
	private void Update()
	{
		if ( rotationSecondsLeft > 0 )
		{
			rotationSecondsLeft = Mathf.Max( 0, rotationSecondsLeft - Time.deltaTime );
			Quaternion startQuaternion = Quaternion.Euler( startDegrees );
			Quaternion targetQuaternion = Quaternion.Euler( TargetDegrees );
			
			// The fraction 1 - left/total grows from near 0 to 1 across the rotation before
			// SmoothInterpolate shapes it.
			float delta = SmoothInterpolate.interpolate( 1 - rotationSecondsLeft / rotationSeconds );
			transform.localRotation = Quaternion.Lerp( startQuaternion, targetQuaternion, delta );

			if ( rotationSecondsLeft <= 0 )
			{
				OnDone();
			}
		}
	}
	
	
	public void FinishRotating()
	{
		rotationSecondsLeft = 0;
		transform.localRotation = Quaternion.Euler( TargetDegrees );
		OnDone();
	}
	
	
	private void OnDone()
	{
		// The event fires before the object is activated or deactivated.
		EventHelper.RaiseEvent( this, doneEvent );
		gameObject.SetActive( activeStateAfterRotation );
	}
}
