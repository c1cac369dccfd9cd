using UnityEngine;

namespace Dravotec.Common.Volumes
{
	/// <summary>
	/// An axis-aligned box of the given size, centred on this object's position.
	/// </summary>
	public class AABBVolume : MonoBehaviour, IVolume
	{
		public Vector3 size = Vector3.one;

		public Vector3 Center
		{
			get { return transform.position; }
		}

		public float DistanceSqr( Vector3 position )
		{
			return new Bounds( Center, size ).SqrDistance( position );
		}

		public bool Contains( Vector3 position )
		{
			return new Bounds( Center, size ).Contains( position );
		}
	}
}
