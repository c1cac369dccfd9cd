/*
 * Switches the rigidbody between water and default drag, both linear and angular, when it starts
 * or stops colliding with one chosen water collider. WakeUp makes a sleeping body use the new drag
 * at once. The Rigidbody must be on this same object, because Awake fetches it with GetComponent.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class PoolLogRigidbodyWaterDrag : MonoBehaviour
	{
		[SerializeField]
		private Collider _waterCollider;

		[SerializeField]
		private float   _defaultDrag;
		[SerializeField]
		private float   _waterDrag;

		[SerializeField]
		private float _defaultAngularDrag;
		[SerializeField]
		private float _waterAngularDrag;

		private bool  _isInWater;

		private Rigidbody _rigidBody;

		private void Awake()
		{
			_rigidBody = GetComponent<Rigidbody>();
		}

		private void OnCollisionEnter(Collision collision)
		{
			if (collision.collider == _waterCollider)
			{
				_rigidBody.drag = _waterDrag;
				_rigidBody.angularDrag = _waterAngularDrag;
				_rigidBody.WakeUp();
			}
		}

		private void OnCollisionExit(Collision collision)
		{
			if (collision.collider == _waterCollider)
			{
				_rigidBody.drag = _defaultDrag;
				_rigidBody.angularDrag = _defaultAngularDrag;
				_rigidBody.WakeUp();
			}
		}
	}
}
