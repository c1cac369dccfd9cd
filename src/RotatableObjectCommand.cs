/*
 * A command that can set a start rotation and activate a RotatableObject, then starts it turning
 * to a configured rotation. A callback set through SetActionOnDone runs whenever that object
 * reports done.
 */
using System;
using UnityEngine;

public class RotatableObjectCommand : CommandBehaviour
{
	public Vector3 rotationEuler;
	public RotatableObject rotatableObject;
	public bool setStartRotation;
	public Vector3 startRotation;
	public bool activeStateAfterRotation = true;
	public bool rotateBackwards;
	public bool activateBeforeStart = true;

	private Action doneAction;

	private void Awake()
	{
		if ( rotatableObject == null )
		{
			throw new ArgumentNullException( "rotatableObject" );
		}

		// The subscription lasts for the command's whole life, so the callback also fires for
		// rotations that other code starts on the same object.
		rotatableObject.doneEvent += this.HandleRotationDoneEvent;
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
		rotatableObject.doneEvent -= this.HandleRotationDoneEvent;
	}
	
	
	public void SetActionOnDone( Action action )
	{
		doneAction = action;
	}
	
	private void HandleRotationDoneEvent( RotatableObject sender )
	{
		if ( doneAction != null )
		{
			doneAction();
		}
	}
	
	protected override void DoExecute()
	{
		if ( setStartRotation )
		{
			rotatableObject.transform.localEulerAngles = startRotation;
		}
		
		if ( activateBeforeStart )
		{
			rotatableObject.gameObject.SetActive( true );
		}
		
		rotatableObject.RotateToLocalEuler( rotationEuler, activeStateAfterRotation );
	}
}
