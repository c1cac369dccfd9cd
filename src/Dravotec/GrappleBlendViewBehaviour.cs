/*
 * Carries a thrown object out along the whip to its target and back, blending its world position
 * and rotation between cached from and to poses. A delayed-throw event only sets a flag; the next
 * LateUpdate detaches the object, captures its pose and shows the throw-only objects. Throw
 * progress events move it along a Bezier arc with a raised control point, after throw completion
 * LateUpdate keeps it on the target every frame, and return progress moves it in a straight line
 * back to its original parent, where return completion reattaches it and hides the throw-only
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec
{
	namespace AV_Origin
	{
		public class GrappleBlendViewBehaviour : MonoBehaviour
		{
			[Header("Components")]
			[SerializeField]
			private Transform _thrownObject;

			[SerializeField]
			private WhipBehaviour _whipBehaviour;
			
			[SerializeField]
			private List<GameObject> _throwEnableGameObjects;

			/// <summary>
			/// Fraction of the horizontal throw distance added as arc height; a negative value
			/// lowers the control point and shifts it toward the start.
			/// </summary>
			[SerializeField]
			private float _heightModifier = 0.25f;

			private bool _startedThrow;
			
			/// <summary>
			/// Original parent: the return destination and where the object is reattached.
			/// </summary>
			private Transform _cachedParent;
			
			/// <summary>
			/// Chooses the arc over a straight lerp in Blend; true from the deferred throw start
			/// until throw completion.
			/// </summary>
			private bool _useBlendControlPoint;
			private Vector3 _blendFromPosition;
			private Vector3 _curveControlPosition;
			private Vector3 _blendToPosition;

			private Quaternion _blendFromRotation;
			private Quaternion _blendToRotation;

			/// <summary>
			/// While true, LateUpdate pins the object to the target; progress and return events
			/// clear it so their blends are not overridden.
			/// </summary>
			private bool _isThrown;
			private IWhipTarget _target;


			private void Awake()
			{
			}

			private void Start()
			{
				// WhipBehaviour creates WhipModel in its Awake, which this subscription depends
				// on.
				_whipBehaviour.WhipModel.OnBeginDelayedThrowEvent	+= HandleBeginDelayedThrowEvent;
				_whipBehaviour.WhipModel.OnThrowProgressEvent		+= HandleThrowProgressEvent;
				_whipBehaviour.WhipModel.OnThrowCompletedEvent		+= HandleThrowCompletedEvent;
				_whipBehaviour.WhipModel.OnBeginReturnEvent			+= HandleBeginReturnEvent;
				_whipBehaviour.WhipModel.OnReturnProgressEvent		+= HandleReturnProgressEvent;
				_whipBehaviour.WhipModel.OnReturnCompletedEvent		+= HandleReturnCompletedEvent;
				
				// Cached before any throw unparents the object.
				_cachedParent = _thrownObject.parent;

				for (int i = 0; i < _throwEnableGameObjects.Count; ++i)
				{
					// Throw-only objects stay hidden until a throw actually starts.
					_throwEnableGameObjects[i].SetActive(false);
				}
			}

			private void OnDestroy()
			{
				_whipBehaviour.WhipModel.OnBeginDelayedThrowEvent	-= HandleBeginDelayedThrowEvent;
				_whipBehaviour.WhipModel.OnThrowProgressEvent		-= HandleThrowProgressEvent;
				_whipBehaviour.WhipModel.OnThrowCompletedEvent		-= HandleThrowCompletedEvent;
				_whipBehaviour.WhipModel.OnBeginReturnEvent			-= HandleBeginReturnEvent;
				_whipBehaviour.WhipModel.OnReturnProgressEvent		-= HandleReturnProgressEvent;
				_whipBehaviour.WhipModel.OnReturnCompletedEvent		-= HandleReturnCompletedEvent;
			}

			private void LateUpdate()
			{
				// Blend(1) puts the object exactly on the target, facing it from the original
				// from-position.
				if ((_isThrown) && (_whipBehaviour.WhipModel.CurrentTarget != null))
				{
					_blendToPosition = _target.Position;
					Vector3 directionToNewTarget = _blendToPosition - _blendFromPosition;
					_blendToRotation = directionToNewTarget != Vector3.zero ? Quaternion.LookRotation(directionToNewTarget) : _blendToRotation;

					Blend(1f);
				}

				// The throw start is applied here, after the follow block, capturing the object's
				// world pose in the frame it leaves the parent.
				if (_startedThrow)
				{
					_blendFromPosition = _thrownObject.position;
					_blendFromRotation = _thrownObject.rotation;
					_useBlendControlPoint = true;

					// SetParent keeps the world pose by default, so the object does not jump when
					// detached.
					_thrownObject.SetParent(null);

					for (int i = 0; i < _throwEnableGameObjects.Count; ++i)
					{
						_throwEnableGameObjects[i].SetActive(true);
					}

					_isThrown = false;
					_startedThrow = false;
				}
			}

			/// <summary>
			/// Progress 0 gives the from pose and 1 the to pose; Quaternion.Slerp clamps progress
			/// to that range.
			/// </summary>
			private void Blend(float progress)
			{
				if (_useBlendControlPoint)
				{
					_thrownObject.position = BezierCurve.InterpolatePosition(progress, _blendFromPosition, _curveControlPosition, _curveControlPosition, _blendToPosition);
				}
				else
				{
					_thrownObject.position = Vector3.Lerp(_blendFromPosition, _blendToPosition, progress);
				}

				_thrownObject.rotation = Quaternion.Slerp(_blendFromRotation, _blendToRotation, progress);
			}
		    
		    private void ComputeThrowControlPosition()
		    {
		        // Worked case: from (0,0,0) to (8,0,0) with modifier 0.25 gives height 8, raise 2,
		        // lerpDot 1, endpointLerp 0.5, so the control point is (4,2,0).
		        Vector3 throwDir = _blendToPosition - _blendFromPosition;
		        Vector3 throwDirHorizontal = new Vector3(throwDir.x, 0f, throwDir.z);

		        float height = throwDirHorizontal.magnitude;
		        float heightModifier = height * _heightModifier;

		        // Cosine of the throw's elevation: 1 for a level throw, 0 for a vertical one,
		        // since a zero horizontal vector normalizes to zero.
		        float lerpDot = Vector3.Dot(throwDir.normalized, throwDirHorizontal.normalized);
		        float endpointLerp = 0.5f;
		        // Only a negative _heightModifier lands here, since height is a magnitude and
		        // never negative.
		        if (heightModifier < 0f)
		        {
		            endpointLerp -= lerpDot * 0.5f;
		        }
		        else
		        {
		            // A level throw puts the control point midway; a steep throw pushes it toward
		            // above the target.
		            endpointLerp = 1f - (lerpDot * 0.5f);
		        }

		        _curveControlPosition = Vector3.Lerp(_blendFromPosition, _blendToPosition, endpointLerp);
		        // Raised above the higher endpoint so the arc never dips below either end.
		        _curveControlPosition.y = Mathf.Max(_blendFromPosition.y, _blendToPosition.y) + heightModifier;
		    }

			private void HandleBeginDelayedThrowEvent(object sender, System.EventArgs e)
			{
				_startedThrow = true;
			}

			private void HandleThrowProgressEvent(object sender, ProgressEventArgs e)
			{
				// Re-read on every progress event, so a target change mid-throw redirects the arc.
				_target = _whipBehaviour.WhipModel.CurrentTarget;
				_blendToPosition = _target.Position;
				Vector3 directionToTarget = _blendToPosition - _blendFromPosition;
				// A zero direction keeps the previous rotation instead of calling LookRotation on
				// a zero vector.
				_blendToRotation = directionToTarget != Vector3.zero ? Quaternion.LookRotation(directionToTarget) : _blendToRotation;

				ComputeThrowControlPosition();

				Blend(e.Progress);

				_isThrown = false;
			}

			private void HandleThrowCompletedEvent(object sender, System.EventArgs e)
			{
				// Snaps to the last target position and switches later blends to straight lines.
				_thrownObject.position = _blendToPosition;
				_useBlendControlPoint = false;

				_isThrown = true;
			}

			private void HandleBeginReturnEvent(object sender, System.EventArgs e)
			{
				// The return starts from wherever the object is now, on or short of the target.
				_blendFromPosition = _thrownObject.position;
				_useBlendControlPoint = false;
				_isThrown = false;
			}

			private void HandleReturnProgressEvent(object sender, ProgressEventArgs e)
			{
				// Re-read every event because the parent may move during the return.
				_blendToPosition = _cachedParent.position;
				Vector3 directionToTarget = _blendFromPosition - _blendToPosition;
				// Faces from the parent toward the object and keeps that as both ends, so rotation
				// is fixed for the whole return.
				_blendFromRotation = directionToTarget != Vector3.zero ? Quaternion.LookRotation(directionToTarget) : _blendFromRotation;
				_blendToRotation = _blendFromRotation;

				Blend(e.Progress);
				_isThrown = false;
			}

			private void HandleReturnCompletedEvent(object sender, System.EventArgs e)
			{
				// Reattached with zero local offset and identity rotation so it sits exactly at
				// the parent.
				_thrownObject.SetParent(_cachedParent);
				_thrownObject.localPosition = Vector3.zero;
				_thrownObject.localRotation = Quaternion.identity;

				for (int i = 0; i < _throwEnableGameObjects.Count; ++i)
				{
					_throwEnableGameObjects[i].SetActive(false);
				}

				_isThrown = false;
			}

			private void OnDrawGizmos()
			{
				Gizmos.color = Color.magenta;

				Gizmos.DrawSphere(_blendFromPosition, 0.05f);
				Gizmos.DrawSphere(_curveControlPosition, 0.05f);
				Gizmos.DrawSphere(_blendToPosition, 0.05f);

				Gizmos.color = Color.green;

				// Draws the current arc as short line segments in green, with its three handles as
				// magenta spheres.
				int resolution = 100;
				BezierCurve bezierCurve = new BezierCurve(_blendFromPosition, _curveControlPosition, _curveControlPosition, _blendToPosition, 1f, false);
				for (int i = 1; i < resolution; ++i)
				{
					Vector3 pos = bezierCurve.InterpolatePosition(((float) (i - 1) / (float) resolution));
					Gizmos.DrawLine(pos, bezierCurve.InterpolatePosition((float) i / (float) resolution));
				}
			}
		}
	}
}
