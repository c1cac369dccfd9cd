/*
 * Owns the whip's model and controller: builds both in Awake from inspector settings, advances the
 * model once per frame, disposes both on destroy, and plays throw, attach, detach, retract and
 * holster sounds from the model's events.
 */
using UnityEngine;

namespace Dravotec
{
	namespace AV_Origin
	{
		public class WhipBehaviour : MonoBehaviour
		{
			[Header("Components")]
			[SerializeField]
			private Transform 	_whipStartTransform;
			
			[SerializeField]
			[Header("Miss Target Settings")]
			private Transform	_controllerBaseTransform;
			[SerializeField]
			private Vector3		_baseTransformOffset;
			[SerializeField]
			private float		_maxMissThrowDistance;
			[SerializeField]
			private float		_maxMissThrowAngle;
			[SerializeField]
			private LayerMask	_missThrowRaycastLayerMask;

			[Header("Audio")]
			[SerializeField]
			private AudioSource _audioSourceThrow;
			[SerializeField]
			private AudioSource _audioSourceThrowLoop;
			[SerializeField]
			private AudioSource _audioSourceHolster;
			[SerializeField]
			private AudioSource _audioSourceRetractLoop;
			[SerializeField]
			private AudioSource _audioSourceAttach;
			[SerializeField]
			private AudioSource _audioSourceDetach;

			[SerializeField]
            [Header("Throw Settings")]
            private float _throwProgressDelay = 0.3f;
			
			public WhipController WhipController { get; private set; }
			public WhipModel WhipModel { get; private set; }
			
			private void Awake()
			{
				// Created in Awake so other components can subscribe to the model in their own
				// Start.
				WhipModel			= new WhipModel(_whipStartTransform, _throwProgressDelay);
				// The layer mask is passed as its integer bitmask.
				WhipController  	= new WhipController(WhipModel,	_controllerBaseTransform, _baseTransformOffset, _maxMissThrowDistance, _maxMissThrowAngle, (int)_missThrowRaycastLayerMask);
			}

			private void Start()
			{
				WhipModel.OnBeginThrowEvent		+= HandleOnBeginThrowEvent;
				WhipModel.OnBeginReturnEvent	+= HandleOnBeginReturnEvent;
				WhipModel.OnThrowCompletedEvent	+= HandleOnThrowCompletedEvent;
				WhipModel.OnReturnCompletedEvent+= HandleOnReturnCompletedEvent;
			}

			private void OnDestroy()
			{
				WhipModel.Dispose();
				WhipController.Dispose();				
			}

			private void Update()
			{
				// The model only advances through this call.
				WhipModel.OnUpdate();
			}
			
			private void HandleOnBeginThrowEvent(object sender, System.EventArgs e)
			{
				// Switching from an attachable last target to a non-attachable new one plays the
				// detach sound instead of the throw sound.
				if (WhipModel.CurrentTarget != null && !WhipModel.CurrentTarget.IsAttachable
					&& WhipModel.LastTarget != null && WhipModel.LastTarget.IsAttachable)
				{
					_audioSourceDetach.Play();
				}
				else
				{
					_audioSourceThrow.Play();
				}
				
				_audioSourceThrowLoop.Play();
			}

			private void HandleOnBeginReturnEvent(object sender, System.EventArgs e)
			{
				// Leaving an attachable target plays detach on top of the retract loop.
				if (WhipModel.LastTarget != null && WhipModel.LastTarget.IsAttachable)
				{
					_audioSourceDetach.Play();
				}

				_audioSourceRetractLoop.Play();
			}
			
			private void HandleOnThrowCompletedEvent(object sender, System.EventArgs e)
			{
				if (WhipModel.CurrentTarget != null && WhipModel.CurrentTarget.IsAttachable)
				{
					_audioSourceAttach.Play();
				}
				// The throw loop stops whether or not the whip attached.
				_audioSourceThrowLoop.Stop();
			}
			
			private void HandleOnReturnCompletedEvent(object sender, System.EventArgs e)
			{
				_audioSourceRetractLoop.Stop();
				_audioSourceHolster.Play();
			}
		}
	}
}
