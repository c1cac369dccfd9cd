/*
 * Manages a two-sided plane whose top can be swapped instantly or by a 180-degree flip. Awake
 * creates an empty placeholder top and a bottom anchor turned half a turn. RotateTo parents the
 * new side on the bottom anchor and flips the RotatableObject. When its done event fires, the
 * rotation is reset, top and bottom swap anchors and the old top is hidden. A side requested
 * during the flip is then rotated to. Events report each new top and the start and end of a run of
 * flips.
 */
using System;
using UnityEngine;

public class RotatableHorizontalPlane : MonoBehaviour
{
	public RotatableObject rotatableObject;
	public GameObject emptyTopPrefab;
	public Transform topSideAnchor;
	
	private GameObject emptyTopObject;
	private Transform bottomSideAnchor;
	
	private GameObject currentTopside;
	private GameObject currentBottomSide;
	private GameObject queuedSide;

	public event EventHandler NewTopSideEvent;
	public event EventHandler RotationStartedEvent;
	public event EventHandler RotationEndedEvent;
	
	
	private void Awake()
	{
		if ( rotatableObject == null )
		{
			throw new ArgumentNullException( "rotatableObject" );
		}

		if ( emptyTopPrefab == null )
		{
			throw new ArgumentNullException( "emptyTopPrefab" );
		}

		if ( topSideAnchor == null ) 
		{
			throw new ArgumentNullException( "topSideAnchor" );
		}
		
		emptyTopObject = Instantiate( emptyTopPrefab, Vector3.zero, Quaternion.identity ) as GameObject;

		CurrentTopside = emptyTopObject;
		CurrentTopside.transform.SetParent( topSideAnchor, false );
		CurrentTopside.SetActive( true );

		bottomSideAnchor = new GameObject( "BottomSide" ).transform;
		bottomSideAnchor.localPosition = new Vector3();
		// The bottom anchor sits half a turn around z under the top anchor, so its content is
		// upside down until the plane flips.
		bottomSideAnchor.localEulerAngles = new Vector3( 0, 0, 180 );
		bottomSideAnchor.SetParent( topSideAnchor, false );
	}


	public bool HasQueuedSide
	{
		get
		{
			return queuedSide != null;
		}
	}


	public bool IsRotating
	{
		get;
		private set;
	}


	public GameObject CurrentBottomSide
	{
		get 
		{
			return currentBottomSide;
		}
		private set
		{
			currentBottomSide = value;
		}
	}


	public GameObject CurrentTopside
	{
		get 
		{
			return currentTopside;
		}
		private set
		{
			if ( currentTopside != value ) 
			{
				currentTopside = value;
                EventHelper.RaiseEvent( this, NewTopSideEvent );
			}
		}
	}


	public void SetTopside( GameObject gameObject )
	{
		if ( gameObject == null ) 
		{
			throw new ArgumentNullException( "gameObject" );
		}

		if ( IsRotating )
		{
			throw new InvalidOperationException( "Cannot set topside while rotating" );
		}

		if ( gameObject == CurrentTopside ) 
		{
			Debug.LogWarning( "Cannot Set to the same gameObject as is already on top" );
			return;
		}

		// The old top is only deactivated, not detached, so it stays under the top anchor.
		CurrentTopside.SetActive( false );
		CurrentTopside = gameObject;

		gameObject.transform.SetParent( topSideAnchor, false );
		gameObject.transform.localPosition = Vector3.zero;
		gameObject.transform.localRotation = Quaternion.identity;
		gameObject.SetActive( true );
	}


	public void SetTopsideEmpty()
	{
		SetTopside( emptyTopObject );
	}


	public void RotateTo( GameObject gameObject )
	{
		if ( gameObject == null ) 
		{
			throw new ArgumentNullException( "gameObject" );
		}

		if ( IsRotating ) 
		{
			// During a flip only the latest request is kept; each call replaces the queued side.
			queuedSide = gameObject;
			return;
		}

		if ( gameObject == CurrentTopside ) 
		{
			Debug.LogWarning( "Cannot Rotate to the same gameObject as is already on top" );
			return;
		}

		CurrentBottomSide = gameObject;
		CurrentBottomSide.transform.SetParent( bottomSideAnchor, false );
		CurrentBottomSide.SetActive( true );

		// The handler is subscribed for each flip and removed in the done handler, so it runs once
		// per rotation.
		rotatableObject.doneEvent += this.RotatableObjectDoneEvent;

		// The target is the start rotation followed by a half turn about z; for example, a start
		// of (0,0,0) gives (0,0,180).
		Quaternion quaternion = Quaternion.Euler( rotatableObject.rotationOnStart ) * Quaternion.AngleAxis( 180, Vector3.forward );
		rotatableObject.RotateToLocalEuler( quaternion.eulerAngles, true );

		IsRotating = true;
        EventHelper.RaiseEvent( this, RotationStartedEvent );
	}


	public void RotateToEmpty()
	{
		RotateTo( emptyTopObject );
	}


	public void RotateToPrevious() 
	{
		if ( CurrentBottomSide == null )
		{
			throw new ArgumentNullException( "Previous side is not set" );
		}

		RotateTo( CurrentBottomSide );
	}


	private void RotatableObjectDoneEvent( RotatableObject sender )
	{
		rotatableObject.doneEvent -= this.RotatableObjectDoneEvent;
		// Resetting to the start rotation while swapping anchors keeps the new top in place as the
		// parent returns to its rest pose.
		rotatableObject.transform.localEulerAngles = rotatableObject.rotationOnStart;
		SwitchTopBottom();
		CurrentBottomSide.SetActive( false );
		IsRotating = false;

		// A queued side equal to the new top is dropped, and RotationEndedEvent is raised instead.
		if ( HasQueuedSide && queuedSide != CurrentTopside ) 
		{
			GameObject gameObject = queuedSide;
			queuedSide = null;

			RotateTo( gameObject );
		}
		else 
		{
			queuedSide = null;
            EventHelper.RaiseEvent( this, RotationEndedEvent );
		}
	}


	private void SwitchTopBottom()
	{
		GameObject tempObject = CurrentTopside;

		CurrentTopside = CurrentBottomSide;
		CurrentBottomSide = tempObject;

		CurrentTopside.transform.SetParent( topSideAnchor, false );
		CurrentBottomSide.transform.SetParent( bottomSideAnchor, false );
	}
}
