using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

/// <summary>
/// Contains a list of all Colliders in objects that are within the area of a trigger collider in which this script is attached. 
/// </summary>
public class CollisionObjectTracker : MonoBehaviour
{
	/// <summary>
	/// Seconds the cached closest collider stays valid before it is searched for again.
	/// </summary>
	public float refreshTimeSeconds = 0.1f; // just because we check for "closest" object, we need to be constantly checking the objects within the collider
	
	// used to keep track for when an object has entered or exited this tracking collider
	public EventHandler<ColliderEventArgs> colliderEnteredTrackerEvent;
	public EventHandler<ColliderEventArgs> colliderExitedTrackerEvent;
	
	private List<Collider> collidersInsideTracker = new List<Collider>();
	
	// update tracking info
	private float timeSinceLastUpdate = 0;
	private Collider cachedClosestCollider;

	public Collider GetClosestCollider () 
	{
		// ~0 sets every bit of the mask, so every layer counts.
		return GetClosestCollider( ~0 );
	}

	public Collider GetClosestCollider (LayerMask layerMask)
	{
		// The cache ignores layerMask, so calls with different masks inside the window get the
		// same cached result.
		if( timeSinceLastUpdate < refreshTimeSeconds && cachedClosestCollider != null && collidersInsideTracker.Contains( cachedClosestCollider ) ) {
			return cachedClosestCollider;
		}
		
		Collider closestCollider = null;
		float closestSqrDistance = float.PositiveInfinity;
		
		foreach( Collider collider in collidersInsideTracker ) {
			// Destroyed colliders stay in the list without an exit event, so they are skipped
			// here.
			if( collider != null && collider.gameObject != null ) {
				bool correctlyLayered = (layerMask.value & (1 << collider.gameObject.layer)) != 0;
				
				if( correctlyLayered ) {
					// Squared distances are compared to avoid a square root; the distance is
					// measured from the bounds center.
					float colliderSqrDistance = ( collider.bounds.center - transform.position ).sqrMagnitude;
					
					if( colliderSqrDistance < closestSqrDistance ) {
						closestSqrDistance = colliderSqrDistance;
						closestCollider = collider;
					}
				}
			}
		}
		
		cachedClosestCollider = closestCollider;
		timeSinceLastUpdate = 0;
		
		return closestCollider;
	}
	
	private void Update ()
	{
		timeSinceLastUpdate += Time.deltaTime;
	}
	
	private void OnTriggerEnter (Collider other)
	{
		// Duplicate enter events add duplicate entries; Remove takes out only one of them.
		collidersInsideTracker.Add( other );
		
		EventHelper.RaiseEvent( this, colliderEnteredTrackerEvent, new ColliderEventArgs( other ) );
	}
	
	private void OnTriggerExit (Collider other)
	{
		collidersInsideTracker.Remove( other );
		
		EventHelper.RaiseEvent( this, colliderExitedTrackerEvent, new ColliderEventArgs( other ) );
	}
}
