/*
 * Pins this object to the rotation it had at Awake while copying a target's position each
 * LateUpdate, after all Update calls have run.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class PoolLogGrappleRotationResetter : MonoBehaviour
	{
		[SerializeField] private Transform _targetTransform;
		
		private Transform _transform;

		private Quaternion _rotation;

		private void Awake()
		{
			_transform  = transform;
			_rotation   = _transform.rotation;
		}

		private void LateUpdate()
		{
			_transform.rotation = _rotation;
			_transform.position = _targetTransform.position;
		}
	}
}
