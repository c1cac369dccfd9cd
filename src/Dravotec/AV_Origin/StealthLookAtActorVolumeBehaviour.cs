/*
 * After the first detection from any of its listed volumes, this turns the object to face a point
 * 1.5 units above the main character. It blends from its rotation at that moment over half a
 * second, then keeps tracking the character.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class StealthLookAtActorVolumeBehaviour : MonoBehaviour
	{
		private const float _duration = 0.5f;

		[SerializeField]
		private List<StealthVolumeBehaviour> _stealthVolumes;

		private Transform _transform;
		private StealthSystem _stealthSystem;
		private Transform _adamTransform;

		private bool _isSpotted;
		private Quaternion _fromRotation;
		private float _currentProgress;

		private void Awake()
		{
			_transform = GetComponent<Transform>();
		}

		private void Start()
		{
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

		private void LateUpdate()
		{
			if (_isSpotted)
			{
				// Progress runs from 0 to 1 over the duration and then stays at 1. For example,
				// 0.25 seconds in gives 0.5, halfway from the start rotation.
				_currentProgress = Mathf.Clamp01(_currentProgress + Time.deltaTime / _duration);

				var lookAtRotation = Quaternion.LookRotation(_adamTransform.position + new Vector3(0.0f, 1.5f, 0.0f) - _transform.position, Vector3.up);
				_transform.rotation = Quaternion.Slerp(_fromRotation, lookAtRotation, _currentProgress);
			}
		}

		private void HandleActorDetectedEvent(object sender, StealthDetectionEventArgs e)
		{
			// Later detections are ignored, so the start rotation is captured only once.
			if (_isSpotted)
			{
				return;
			}

			for (int i = 0; i < _stealthVolumes.Count; i++)
			{
				if (e.DetectionVolume == _stealthVolumes[i].StealthVolume)
				{
					_isSpotted = true;
					_fromRotation = _transform.rotation;
					break;
				}
			}
		}
	}
}
