/*
 * Carries at most one ball along a polyline of waypoint transforms, reparenting the ball to the
 * socket when it is added. Update measures the path and advances a 0..1 progress. It then eases
 * that progress and places the ball on the matching segment. From the frame progress reaches 1
 * until the ball is removed, it raises OnBallReachedEndEvent every frame.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class TowerLadderPuzzleBallSocket : MonoBehaviour
	{
		private const float _ballSpeed = 0.4f;

		[SerializeField]
		private Transform[] _transforms;

		private Transform _ballTransform;

		private float _progress;

		public bool HasBall
		{
			get
			{
				return _ballTransform != null;
			}
		}

		public event ContextEventHandler <TowerLadderPuzzleBallSocket> OnBallAddedEvent;
		public event ContextEventHandler <TowerLadderPuzzleBallSocket> OnBallRemovedEvent;
		public event ContextEventHandler <TowerLadderPuzzleBallSocket> OnBallReachedEndEvent;

		void Awake ()
		{
		}

		public void AddBall (Transform ballTransform)
		{
			if (ballTransform == null)
			{
				throw new ArgumentNullException ("ballTransform");
			}
			_ballTransform = ballTransform;
			_progress = 0.0f;
			_ballTransform.transform.SetParent (transform);
			_ballTransform.position = _transforms[0].position;
			EventHelper.RaiseEvent (this, OnBallAddedEvent);
		}
		public Transform RemoveBall ()
		{
			Transform removedBall = _ballTransform;
			_ballTransform = null;
			EventHelper.RaiseEvent (this, OnBallRemovedEvent);
			return removedBall;
		}

		void Update ()
		{
			if (!HasBall)
			{
				return;
			}

			float length = 0;
			for (int i = 1; i < _transforms.Length; i++)
			{
				length += Vector3.Distance (_transforms[i - 1].position, _transforms[i].position);
			}
			if (length != 0)
			{
				// Progress grows by _ballSpeed / length per second, so the trip takes length / 0.4
				// seconds; a 2-unit path takes 5 seconds.
				_progress += Time.deltaTime * _ballSpeed / length;
				float interpolatedProgress = SlowToFastInterpolate.interpolate (_progress);

				// Defaults to the last segment for eased progress at or past 1; a nonzero length
				// guarantees at least two waypoints here.
				Transform t0 = _transforms[_transforms.Length - 2];
				Transform t1 = _transforms[_transforms.Length - 1];
				float p0 = 0;
				float p1 = 1;

				float current = 0;
				for (int i = 1; i < _transforms.Length; i++)
				{
					float last = current;
					current += Vector3.Distance (_transforms[i - 1].position, _transforms[i].position);
					float p = current / length;
					if (p > interpolatedProgress)
					{
						p1 = p;
						p0 = last / length;
						t0 = _transforms[i - 1];
						t1 = _transforms[i];
						break;
					}
				}
				// For segments of 1 and 3 units with eased progress 0.5, segment two spans
				// 0.25..1, so t = (0.5-0.25)/0.75 = 1/3.
				_ballTransform.position = Vector3.Lerp (t0.position, t1.position, (interpolatedProgress - p0) / (p1 - p0));

				if (_progress >= 1.0)
				{
					EventHelper.RaiseEvent (this, OnBallReachedEndEvent);
				}
			}
		}

		void OnDrawGizmos ()
		{
			Gizmos.color = Color.red;
			for (int i = 1; i < _transforms.Length; i++)
			{
				Gizmos.DrawLine (_transforms[i - 1].position, _transforms[i].position);
			}
		}
	}
}
