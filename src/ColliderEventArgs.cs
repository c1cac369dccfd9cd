/*
 * Carries a Collider as event data; the one-argument constructor rejects null, but SetCollider
 * accepts any value.
 */
using UnityEngine;
using System;

public class ColliderEventArgs : EventArgs
{
	public ColliderEventArgs ()
	{
	}

	public ColliderEventArgs (Collider collider)
	{
		if( collider == null )
			throw new ArgumentNullException( "collider" );

		Collider = collider;
	}

	public Collider Collider{ get; private set; }

	public void SetCollider (Collider collider)
	{
		Collider = collider;
	}
}
