using UnityEngine;

namespace Dravotec.Common.Zipline
{
	/// <summary>
	/// Zipline point that follows a transform in the scene.
	/// </summary>
	public class ZiplinePoint : IZiplinePoint
	{
		private readonly Transform _transform;

		public ZiplinePoint(Transform transform)
		{
			_transform = transform;
		}

		public Vector3 Position
		{
			get { return _transform.position; }
		}
	}
}
