/*
 * Flips between RotatableObjects like turning a card. One object is current and visible. Turning
 * to another starts the new one upside down and rotates it upright, while the current one rotates
 * upside down and is deactivated when its turn ends.
 */
using System;
using UnityEngine;
namespace Dravotec.Skyworld
{
	public class RotatableTurnBehaviour : MonoBehaviour
	{
		public RotatableObject startRotatableObject;
		public float degreesPerSecond;

		private RotatableObject currentRotatableObject;

		private static readonly Vector3 upsideDownEuler = new Vector3 ( 0, 0, 180 );
		private static readonly Vector3 bottomStartEuler = new Vector3 ( 0, 0, -180 );



		private void Start ()
		{
			if ( startRotatableObject == null )
			{
				throw new ArgumentNullException ( "startRotatableObject" );
			}

			if ( degreesPerSecond <= 0 )
			{
				throw new ArgumentOutOfRangeException ( "degreesPerSecond must be higher than 0" );
			}
			
			SetToRotatable ( startRotatableObject );
		}


		/// <summary>
		/// Switches without animation: the previous object is deactivated and the new one is shown
		/// at zero rotation.
		/// </summary>
		public void SetToRotatable ( RotatableObject rotatableObject )
		{
			if ( currentRotatableObject != null )
			{
				currentRotatableObject.gameObject.SetActive ( false );
			}

			rotatableObject.gameObject.SetActive ( true );
			rotatableObject.transform.localEulerAngles = Vector3.zero;
			
			currentRotatableObject = rotatableObject;
		}


		public void TurnToRotatable ( RotatableObject rotatableObject )
		{
			rotatableObject.degreesPerSecond = degreesPerSecond;

			// Set the new turnedobject
			rotatableObject.degreesPerSecond = degreesPerSecond;
			// Starting at -180 and ending at 0 gives a 180-degree turn, which takes 180 /
			// degreesPerSecond seconds, for example 2 s at 90.
			rotatableObject.transform.localEulerAngles = bottomStartEuler;
			rotatableObject.gameObject.SetActive ( true );

			rotatableObject.RotateToLocalEuler ( Vector3.zero, true );

			if ( currentRotatableObject != null )
			{
				currentRotatableObject.degreesPerSecond = degreesPerSecond;
				currentRotatableObject.transform.localEulerAngles = Vector3.zero;
				currentRotatableObject.RotateToLocalEuler ( upsideDownEuler, false );
			}


			currentRotatableObject = rotatableObject;
		}

	}
}
