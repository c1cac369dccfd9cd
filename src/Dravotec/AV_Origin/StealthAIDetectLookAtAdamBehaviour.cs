/*
 * Once gameplay starts, this listens for stealth detections. When a detection comes from one of
 * the listed volumes, it makes the AI character look at the main character's controller transform
 * and sets the animator's SpottedPlayer flag. It unsubscribes on destroy.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class StealthAIDetectLookAtAdamBehaviour : MonoBehaviour
	{
		[SerializeField]
		private AICharacter _aiCharacter;

		[SerializeField]
		private Animator _animator;

		[SerializeField]
		private List<StealthVolumeBehaviour> _stealthVolumes;

		private StealthSystem _stealthSystem;
		private Transform _adamTransform;

		private void Awake()
		{
			
		}

		private void Start()
		{
			// The stealth system and the character transform exist only after gameplay starts, so
			// both are captured in this callback.
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_stealthSystem = gameState.StealthSystem;
				_adamTransform = gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterControllerTransform;

				_stealthSystem.OnActorDetected += HandleActorDetectedEvent;
			});
		}

		private void OnDestroy()
		{
			if (_stealthSystem != null)
			{
				_stealthSystem.OnActorDetected -= HandleActorDetectedEvent;
			}
		}

		private void AILookAtAdam()
		{
			if (_aiCharacter.Controller != null)
			{
				// Replaces the controller's current actions with a single look-at action.
				_aiCharacter.Controller.SetActions(new ICharacterAction[]
				{
					new LookAtCharacterAction(_aiCharacter, _adamTransform)
				});
			}

			if (_animator != null)
			{
				_animator.SetBool("SpottedPlayer", true);
			}
		}

		private void HandleActorDetectedEvent(object sender, StealthDetectionEventArgs e)
		{
			for (int i = 0; i < _stealthVolumes.Count; i++)
			{
				// Volumes match by reference, and the break keeps a volume that is listed twice
				// from acting twice.
				if (e.DetectionVolume == _stealthVolumes[i].StealthVolume)
				{
					AILookAtAdam();
					break;
				}
			}
		}
	}
}
