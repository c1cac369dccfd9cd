using UnityEngine;
using Dravotec.AV_Origin;

namespace Dravotec
{
	/// <summary>
	/// Bends a chain of segments (the bones of a skinned mesh) along the Bezier curve of the pose
	/// it is given; the first segment stays where its parent holds it.
	/// </summary>
	public class BezierControlledMesh : MonoBehaviour
	{
		[SerializeField]
		private Transform[] _segments;

		private IBezierPose _pose;

		public int SegmentCount
		{
			get { return _segments.Length; }
		}

		public Vector3 Forward
		{
			get { return transform.forward; }
		}

		public Transform GetSegment(int index)
		{
			return _segments[index];
		}

		public void SetPose(IBezierPose pose)
		{
			_pose = pose;
			UpdatePose();
		}

		private void LateUpdate()
		{
			if (_pose != null)
			{
				UpdatePose();
			}
		}

		private void UpdatePose()
		{
			_pose.OnUpdate();

			for (int i = 1; i < _segments.Length; ++i)
			{
				float t = (float)i / (_segments.Length - 1);
				_segments[i].position = BezierCurve.InterpolatePosition(t, _pose.BezierStart, _pose.BezierControl1, _pose.BezierControl2, _pose.BezierEnd);
			}
		}
	}
}
