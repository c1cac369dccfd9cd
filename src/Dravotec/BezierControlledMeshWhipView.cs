/*
 * Animates a whip mesh by swapping which pose object drives its four cubic Bezier points as the
 * whip model reports throws and returns. Awake builds one throw, attached, returning and returned
 * pose, all reading segment positions from the same mesh. Start shows the collapsed returned pose
 * and, once gameplay starts, subscribes to the model; each begin event resets a pose and hands it
 * to the mesh through SetPose, and progress events feed the active pose a progress value. Each
 * pose recomputes its start, two control and end points in OnUpdate, always anchoring the start to
 * segment 0 of the mesh.
 */
using UnityEngine;

namespace Dravotec
{
	namespace AV_Origin
	{
		public class BezierControlledMeshWhipView : MonoBehaviour
		{
			[Header("Components")]
			[SerializeField]
			private BezierControlledMesh _whipMesh;

			/// <summary>
			/// Null until the gameplay-started callback runs; OnDestroy relies on that to skip
			/// unsubscribing.
			/// </summary>
			private IWhipModel _whipModel;

			private ThrowWhipBezierPose _throwPose;
			private AttachedWhipBezierPose _attachedPose;
			private ReturnWhipBezierPose _returningPose;
			private ReturnedWhipBezierPose _returnedPose;

			private void Awake()
			{
				// Built in Awake so Start can already use _returnedPose.
				_throwPose = new ThrowWhipBezierPose(_whipMesh);
				_attachedPose = new AttachedWhipBezierPose(_whipMesh);
				_returningPose = new ReturnWhipBezierPose(_whipMesh);
				_returnedPose = new ReturnedWhipBezierPose(_whipMesh);
			}

			private void Start()
			{
				// Before any throw the whip is collapsed onto its first segment.
				_returnedPose.Reset();
				_whipMesh.SetPose(_returnedPose);

				// Subscription waits for gameplay to start because the whip model is taken from
				// the game state.
				GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
				{
					_whipModel = gameState.WhipBehaviour.WhipModel;

					_whipModel.OnBeginReturnEvent		+= HandleBeginReturnEvent;
					_whipModel.OnReturnProgressEvent	+= HandleReturnProgressEvent;
					_whipModel.OnReturnCompletedEvent	+= HandleReturnCompletedEvent;

					_whipModel.OnBeginThrowEvent		+= HandleBeginThrowEvent;
					_whipModel.OnThrowProgressEvent		+= HandleThrowProgressEvent;
					_whipModel.OnThrowCompletedEvent	+= HandleThrowCompletedEvent;
				});
			}

			private void OnDestroy()
			{
				if (_whipModel != null)
				{
					_whipModel.OnBeginReturnEvent		-= HandleBeginReturnEvent;
					_whipModel.OnReturnProgressEvent	-= HandleReturnProgressEvent;
					_whipModel.OnReturnCompletedEvent	-= HandleReturnCompletedEvent;

					_whipModel.OnBeginThrowEvent		-= HandleBeginThrowEvent;
					_whipModel.OnThrowProgressEvent		-= HandleThrowProgressEvent;
					_whipModel.OnThrowCompletedEvent	-= HandleThrowCompletedEvent;
				}
			}

			private void HandleBeginReturnEvent(object sender, System.EventArgs e)
			{
				// Reset runs before SetPose so the tip position where the return starts is
				// captured first.
				_returningPose.Reset();
				_whipMesh.SetPose(_returningPose);
			}

			private void HandleReturnProgressEvent(object sender, ProgressEventArgs e)
			{
				// Vector3.Lerp in the return pose clamps progress to 0..1.
				_returningPose.SetProgress(e.Progress);
			}

			private void HandleReturnCompletedEvent(object sender, System.EventArgs e)
			{
				_returnedPose.Reset();
				_whipMesh.SetPose(_returnedPose);
			}

			private void HandleBeginThrowEvent(object sender, System.EventArgs e)
			{
				// Captures the target and the current tip before the mesh switches to the throw
				// pose.
				_throwPose.Reset(_whipModel.CurrentTarget);
				_whipMesh.SetPose(_throwPose);
			}

			private void HandleThrowProgressEvent(object sender, ProgressEventArgs e)
			{
				_throwPose.SetProgress(e.Progress);
			}

			private void HandleThrowCompletedEvent(object sender, System.EventArgs e)
			{
				// With no target the throw pose stays on the mesh until the next begin event.
				if (_whipModel.CurrentTarget != null)
				{
					_attachedPose.Reset(_whipModel.CurrentTarget.Position);
					_whipMesh.SetPose(_attachedPose);
				}
			}
		}

		/// <summary>
		/// Holds the whip as a straight line from the first segment to a fixed world point; with
		/// both control points on their own endpoints the cubic curve degenerates to that line.
		/// </summary>
		public class AttachedWhipBezierPose : IBezierPose
		{
			private const float _returnSpeedPerSeconds = 30f;

			private BezierControlledMesh _whip;
			/// <summary>
			/// Taken once in Reset, so the end stays put even if the target moves afterwards.
			/// </summary>
			private Vector3 _cachedEndPoint;


			public AttachedWhipBezierPose(BezierControlledMesh whip)
			{
				_whip = whip;
			}

			public Vector3 BezierStart { get; private set; }

			public Vector3 BezierControl1 { get; private set; }

			public Vector3 BezierControl2 { get; private set; }
			
			public Vector3 BezierEnd { get; private set; }


			public void Reset(Vector3 target)
			{
				_cachedEndPoint = target;
				UpdateBezierPoints();
			}

			public void OnUpdate()
			{
				UpdateBezierPoints();
			}

			private void UpdateBezierPoints()
			{
				// The start follows segment 0 every update while the end stays fixed.
				Vector3 whipStart = _whip.GetSegment(0).position;

				BezierStart		= whipStart;
				BezierControl1	= whipStart;
				BezierControl2	= _cachedEndPoint;
				BezierEnd		= _cachedEndPoint;
			}
		}

		/// <summary>
		/// Retracts the tip in a straight line from where it was when the return began back to the
		/// first segment.
		/// </summary>
		public class ReturnWhipBezierPose : IBezierPose
		{
			private const float _returnSpeedPerSeconds = 30f;

			private BezierControlledMesh _whip;
			private float _currentProgress;
			private Vector3 _cachedEndPoint;


			public ReturnWhipBezierPose(BezierControlledMesh whip)
			{
				_whip = whip;
			}

			public Vector3 BezierStart { get; private set; }

			public Vector3 BezierControl1 { get; private set; }

			public Vector3 BezierControl2 { get; private set; }
			
			public Vector3 BezierEnd { get; private set; }


			public void Reset()
			{
				// Tip position at the moment the return begins; the start point of the retraction.
				_cachedEndPoint = _whip.GetSegment(_whip.SegmentCount - 1).position;
				_currentProgress = 0f;

				UpdateBezierPoints();
			}

			public void SetProgress(float progress)
			{
				_currentProgress = progress;
			}

			public void OnUpdate()
			{
				UpdateBezierPoints();
			}

			private void UpdateBezierPoints()
			{
				Vector3 whipStart = _whip.GetSegment(0).position;

				BezierStart		= whipStart;
				BezierControl1	= whipStart;
				// Progress 0 keeps the end at the cached tip, 1 puts it on the start; with the tip
				// 8 units away, progress 0.25 leaves the end 6 units from the start.
				BezierControl2	= Vector3.Lerp(_cachedEndPoint, whipStart, _currentProgress);
				BezierEnd		= BezierControl2;
			}
		}
		
		/// <summary>
		/// Collapses all four points onto the first segment, giving a zero-length whip.
		/// </summary>
		public class ReturnedWhipBezierPose : IBezierPose
		{
			private BezierControlledMesh _whip;
			

			public ReturnedWhipBezierPose(BezierControlledMesh whip)
			{
				_whip = whip;
			}

			public Vector3 BezierStart { get; private set; }

			public Vector3 BezierControl1 { get; private set; }

			public Vector3 BezierControl2 { get; private set; }
			
			public Vector3 BezierEnd { get; private set; }


			public void Reset()
			{
				OnUpdate();
			}

			public void OnUpdate()
			{
				Vector3 whipStart = _whip.GetSegment(0).position;

				BezierStart		= whipStart;
				BezierControl1	= whipStart;
				BezierControl2	= whipStart;
				BezierEnd		= whipStart;
			}
		}

		/// <summary>
		/// Extends the whip in a straight line from the first segment toward the target's current
		/// position by the given progress.
		/// </summary>
		public class ThrowGrappleBezierPose : IBezierPose
		{
			private const float _baseDuration = 0.4f;
			private const float _durationPerUnit = 0.025f;

			private BezierControlledMesh _whip;
			
			
			// Progress
			private float _currentProgress;
			private float _duration;

			// Target
			private IWhipTarget _target;
			private Vector3 _cachedHelper2;
			
			
			private Vector3 _endPoint;
			private Vector3 _startPoint;
			
			public ThrowGrappleBezierPose(BezierControlledMesh whip)
			{
				_whip = whip;
			}

			public Vector3 BezierStart { get; private set; }

			public Vector3 BezierControl1 { get; private set; }

			public Vector3 BezierControl2 { get; private set; }

			public Vector3 BezierEnd { get; private set; }
			

			public void Reset(IWhipTarget target)
			{
				_target = target;
				_currentProgress = 0f;
			}
			
			public void SetProgress(float progress)
			{
				_currentProgress = progress;
			}
			
			public void OnUpdate()
			{
				// The target is read on every update, so Reset must have been called with a
				// non-null target before OnUpdate runs.
				_endPoint = _target.Position;
				_startPoint = _whip.GetSegment(0).position;

				BezierStart = _startPoint;
				BezierControl1 = _startPoint;
				// Progress 0.5 puts the tip halfway between the first segment and the target.
				BezierControl2 = Vector3.Lerp(_startPoint, _endPoint, _currentProgress);
				BezierEnd = BezierControl2;
			}
		}
		
		
		/// <summary>
		/// Sweeps the whip out along its forward direction and curls it onto the target as progress
		/// runs from 0 to 1.
		/// </summary>
		public class ThrowWhipBezierPose : IBezierPose
		{
			private const float _baseDuration = 0.4f;
			private const float _durationPerUnit = 0.025f;

			private BezierControlledMesh _whip;
			
			
			// Progress
			private float _currentProgress;
			private float _duration;

			// Target
			private IWhipTarget _target;
			private Vector3 _cachedEndPoint;
			private Vector3 _cachedHelper2;
			
			
			private Vector3 _endPoint;
			private Vector3 _startPoint;
		

			public ThrowWhipBezierPose(BezierControlledMesh whip)
			{
				_whip = whip;
			}


			public Vector3 BezierStart { get; private set; }

			public Vector3 BezierControl1 { get; private set; }

			public Vector3 BezierControl2 { get; private set; }
			
			public Vector3 BezierEnd { get; private set; }


			public void Reset(IWhipTarget target)
			{
				_target = target;
				_currentProgress = 0f;
				// Tip position when the throw begins; the start of the path the end point travels.
				_cachedEndPoint = _whip.GetSegment(_whip.SegmentCount - 1).position;
			}
			
			public void SetProgress(float progress)
			{
				_currentProgress = progress;
			}

			public void OnUpdate()
			{
				_endPoint = _target.Position;

				// Until progress moves off 0 the cached tip keeps following the mesh, so the throw
				// starts from where the tip really is.
				if (_currentProgress == 0f)
				{
					_cachedEndPoint = _whip.GetSegment(_whip.SegmentCount - 1).position;
				}

				// Squaring slows the tip's early motion along its path: progress 0.5 gives curve
				// parameter 0.25.
				float timeSquared = _currentProgress * _currentProgress;
				float slowToFastInterpolationValue = SlowToFastInterpolate.interpolate(_currentProgress);

				_startPoint = _whip.GetSegment(0).position;

				// A point straight ahead along the whip's forward axis at the same distance as the
				// target; a target 10 units away gives a point 10 units ahead.
				Vector3 throwControlPosition1 = _startPoint + (_whip.Forward * Vector3.Distance(_startPoint, _endPoint));
				// The aim swings from that forward point at progress 0 to the target itself at 1.
				Vector3 whipEndPosition = Vector3.Lerp(throwControlPosition1, _endPoint, _currentProgress);

				BezierStart = _startPoint;
				BezierControl1 = Vector3.Lerp(_startPoint, whipEndPosition, slowToFastInterpolationValue);

				Vector3 startToControl1Dir = BezierControl1 - BezierStart;
				Vector3 startUpControl1Cross = Vector3.Cross(Vector3.up, startToControl1Dir);
				// Expands to up·|d|² − d·(d·up), the part of world up perpendicular to the
				// start-to-control1 direction, so the helper is raised off that line; if the
				// direction is vertical or zero it becomes zero and normalized leaves the helper
				// on control1.
				Vector3 helper1Right = Vector3.Cross(startToControl1Dir, startUpControl1Cross);
				// Offset by half the start-to-control1 distance: control1 4 units ahead on level
				// ground puts the helper 2 units above it.
				_cachedHelper2 = BezierControl1 + (helper1Right.normalized * Vector3.Distance(BezierStart, BezierControl1) * 0.5f);
				BezierControl2 = Vector3.Lerp(_cachedHelper2, whipEndPosition, _currentProgress);
				// At progress 1 the parameter is 1, so the end lands exactly on the target.
				BezierEnd = BezierCurve.InterpolatePosition(timeSquared, _cachedEndPoint, _cachedHelper2, _cachedHelper2, whipEndPosition);
			}
		}
	}
}
