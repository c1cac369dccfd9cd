/*
 * Bends the character's right hand toward the whip target during a throw through Animator IK. A
 * throw begin starts a coroutine that waits _ikTransitionDelay seconds and enables blending only
 * if a target still exists; LateUpdate then moves a 0..1 weight up or down over
 * _ikTransitionDuration seconds, and OnAnimatorIK applies that weight scaled by _maxIKWeight.
 * Throw completion cancels a pending delay and lets the weight fall back to 0.
 */
using System.Collections;
using UnityEngine;

namespace Dravotec
{
	namespace AV_Origin
	{
		[RequireComponent(typeof(Animator))]
		public class WhipAnimationView : MonoBehaviour
		{
			[SerializeField]
			[Header("IK Settings")]
			private float _ikTransitionDelay = 0.5f;
			[SerializeField]
			private float _ikTransitionDuration = 0.25f;
			[SerializeField]
			private float _maxIKWeight = 0.5f;
			
			private const float _throwIKRotationAngle = 35f;

			private Animator _animator;
			
			private WhipBehaviour _whipBehaviour;

			private Coroutine _delayedStartIKRoutine = null;
			private bool	_shouldBlendIK = false;
			private float	_throwingIKWeight = 0f;

			private IWhipTarget _target;


			private void Awake()
			{
				_animator = GetComponent<Animator>();

				GameBehaviour.SubscribeGameplayStartedEvent((gameState) => 
				{ 
					_whipBehaviour = gameState.WhipBehaviour;

					_whipBehaviour.WhipModel.OnBeginThrowEvent		+= HandleStartedThrowEvent;
					_whipBehaviour.WhipModel.OnThrowCompletedEvent	+= HandleThrowCompletedEvent;
				});
			}

			private void OnDestroy()
			{
				if (_whipBehaviour != null)
				{
					_whipBehaviour.WhipModel.OnBeginThrowEvent		-= HandleStartedThrowEvent;
					_whipBehaviour.WhipModel.OnThrowCompletedEvent	-= HandleThrowCompletedEvent;
				}
			}

			private void LateUpdate()
			{
				// With a 0.25 second transition the weight changes by 4 per second, so it goes
				// from 0 to 1, or back, in 0.25 seconds.
				float ikWeightUpdate = Time.deltaTime / _ikTransitionDuration;
				if (!_shouldBlendIK)
				{
					ikWeightUpdate = -ikWeightUpdate;
				}

				_throwingIKWeight = Mathf.Clamp01(_throwingIKWeight + ikWeightUpdate);
			}
			
			private void OnAnimatorIK()
			{
				// At zero weight the hand and elbow hint are fully released to the animation.
				if (_throwingIKWeight == 0f)
				{
					_animator.SetIKPositionWeight(AvatarIKGoal.RightHand, 0f);
					_animator.SetIKRotationWeight(AvatarIKGoal.RightHand, 0f);
					_animator.SetIKHintPositionWeight(AvatarIKHint.RightElbow, 0f);
				}
				else
				{
					Transform rightHandBone = _animator.GetBoneTransform(HumanBodyBones.RightHand);

					_animator.SetIKPositionWeight(AvatarIKGoal.RightHand, _throwingIKWeight * _maxIKWeight);
					_animator.SetIKRotationWeight(AvatarIKGoal.RightHand, _throwingIKWeight * _maxIKWeight);
					// Weight only rises after the coroutine has set _target, and while it falls
					// back the last target is still used.
					_animator.SetIKPosition(AvatarIKGoal.RightHand, _target.Position);

					// Skips LookRotation on a zero vector when the hand is already on the target.
					if (_target.Position != rightHandBone.position)
					{
						// Points the hand at the target, then adds a 35 degree turn about the look
						// rotation's own up axis.
						_animator.SetIKRotation(AvatarIKGoal.RightHand, Quaternion.LookRotation(_target.Position - rightHandBone.position, rightHandBone.up) * Quaternion.AngleAxis(_throwIKRotationAngle, Vector3.up));
					}
				}
			}

			private IEnumerator DelayedStartIK()
			{
				yield return new WaitForSeconds(_ikTransitionDelay);

				// The target may be gone after the delay; then blending stays off.
				if (_whipBehaviour.WhipModel.CurrentTarget != null)
				{
					_shouldBlendIK = true;
					_target = _whipBehaviour.WhipModel.CurrentTarget;
				}

				_delayedStartIKRoutine = null;
			}

			private void HandleStartedThrowEvent(object sender, System.EventArgs e)
			{
				_delayedStartIKRoutine = StartCoroutine(DelayedStartIK());
			}

			private void HandleThrowCompletedEvent(object sender, System.EventArgs e)
			{
				if (_delayedStartIKRoutine != null)
				{
					StopCoroutine(_delayedStartIKRoutine);
					_delayedStartIKRoutine = null;
				}
				
				_shouldBlendIK = false;
			}
		}
	}
}
