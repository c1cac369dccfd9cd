/*
 * Decides whether an actor is inside a volume. It succeeds as soon as one detection point lies in
 * the volume, provided that, when built with a raycast origin, nothing on the layer mask lies
 * between that origin and the point.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class VolumeStealthVolume : IStealthVolume
	{
		private readonly IVolume _volume;

		private readonly bool _useRaycast;
		private readonly Transform _raycastFrom;
		private readonly LayerMask _raycastLayerMask;

		public VolumeStealthVolume(IVolume volume)
		{
			if (volume == null)
			{
				throw new ArgumentNullException("volume");
			}

			_volume = volume;
			_useRaycast = false;
		}

		public VolumeStealthVolume(IVolume volume, Transform raycastFromLocation, LayerMask raycastLayerMask)
		{
			if (volume == null)
			{
				throw new ArgumentNullException("volume");
			}
			if (raycastFromLocation == null)
			{
				throw new ArgumentNullException("raycastFromLocation");
			}

			_volume = volume;
			_useRaycast = true;
			_raycastFrom = raycastFromLocation;
			_raycastLayerMask = raycastLayerMask;
		}

		public Vector3 Position
		{
			get { return _volume.Position; }
		}

		public bool IsInVolume(IStealthActor actor)
		{
			// An actor with no detection points is never inside.
			for (int i = 0; i < actor.DetectionPointCount; i++)
			{
				var pointFromActor = actor.GetDetectionPosition(i);

				if (_volume.IsInVolume(pointFromActor) && IsRaycastVisible(pointFromActor))
				{
					return true;
				}
			}

			return false;
		}

		private bool IsRaycastVisible(Vector3 position)
		{
			if (!_useRaycast)
			{
				return true;
			}

			var raycastFrom = _raycastFrom.position;
			var raycastTo = position - raycastFrom;
			
			// The ray runs from the origin toward the point for exactly the distance between them,
			// so colliders beyond the point do not block it.
			return !Physics.Raycast(raycastFrom, raycastTo, raycastTo.magnitude, _raycastLayerMask);
		}
	}
}
