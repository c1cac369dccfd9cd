/*
 * Each late update copies the STEALTH_IS_DETECTED trigger key into the StealthDetected animator
 * flag. While the key is set, it turns the main character toward the first volume that reported a
 * detection.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class StealthAnimatorView : StealthDetectedBehaviour
	{
		[SerializeField]
		private Animator _animator;

		private TriggerSystem _triggerSystem;
		private Transform _adamTransform;
		private IStealthVolume _detectionVolume;

		private void Awake()
		{
			
		}

		protected override void Start()
		{
			base.Start();

			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_triggerSystem = gameState.TriggerSystem;
				_adamTransform = gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterControllerTransform;
			});
		}

		private void LateUpdate()
		{
			if (_triggerSystem != null && _animator != null)
			{
				var isDetected = _triggerSystem.IsKeySet("STEALTH_IS_DETECTED");
				_animator.SetBool("StealthDetected", isDetected);

				if (isDetected && _detectionVolume != null)
				{
					var toDetectedVolume = (_detectionVolume.Position - _adamTransform.position);
					// Flattening the vector keeps the turn about the vertical axis. The zero check
					// skips a look rotation that would have no direction.
					toDetectedVolume.y = 0.0f;

					if (toDetectedVolume != Vector3.zero)
					{
						var targetRotation = Quaternion.LookRotation(toDetectedVolume, Vector3.up);
						targetRotation *= Quaternion.Euler(0.0f, 45.0f, 0.0f);

						// Turns at 240 degrees per second, about 4 degrees per frame at 60 frames
						// per second. The turn ends 45 degrees off facing the volume.
						_adamTransform.rotation = Quaternion.RotateTowards(_adamTransform.rotation, targetRotation, 240.0f * Time.deltaTime);
					}
				}
			}
		}

		protected override void OnStealthActorDetected(IStealthActor actor, IStealthVolume volume)
		{
			if (_detectionVolume == null)
			{
				_detectionVolume = volume;
			}
		}
	}
}
