/*
 * Exposes a fixed set of transforms as an actor's detection points. Positions are read live on
 * each call, so moving a transform moves its point.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class StealthActor : IStealthActor
	{
		private readonly Transform[] _detectionTransforms;

		public StealthActor(Transform[] detectionTransforms)
		{
			if (detectionTransforms == null)
			{
				throw new ArgumentNullException("detectionTransforms");
			}

			_detectionTransforms = detectionTransforms;
		}

		public int DetectionPointCount
		{
			get { return _detectionTransforms.Length; }
		}

		public Vector3 GetDetectionPosition(int index)
		{
			return _detectionTransforms[index].position;
		}
	}
}
