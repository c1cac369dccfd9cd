/*
 * Wraps a Unity Transform as a zipline rider: it exposes an attachment point and a velocity whose
 * setter keeps the value it replaces.
 */
using System;
using UnityEngine;

namespace Dravotec.Common.Zipline
{
	public class ZiplineAvatar : IZiplineAvatar
	{
		private float _velocity;
		private Transform _transform;

		public ZiplineAvatar(Transform transform)
		{
			if(transform == null)
				throw new ArgumentNullException("transform");

			_transform = transform;
		}

		public Vector3 AvatarOffset { get; set; }

		public Vector3 Position
		{
			// Position is the attachment point: the transform's position minus AvatarOffset after
			// the transform's rotation and scale are applied, so the offset stays in local space.
			get { return _transform.position - _transform.TransformVector(AvatarOffset); }
			set { _transform.position = value + _transform.TransformVector(AvatarOffset); }
		}

		public Quaternion Rotation
		{
			get { return _transform.rotation; }
			set { _transform.rotation = value; }
		}

		public float Acceleration { get; set; }

		public float OldVelocity { get; private set; }

		public float Velocity
		{
			get { return _velocity; }
			set
			{
				OldVelocity = _velocity;
				_velocity = value;
			}
		}

		public void SetStartVelocity(float velocity)
		{
			Velocity = velocity;
			// Setting both values means the controller's first averaging step starts from this
			// speed.
			OldVelocity = velocity;
		}
	}
}
