/*
 * Registers a stealth volume with the stealth system, as either a detection volume or a safe
 * volume, while this component is enabled. It unregisters the volume when the component is
 * disabled or destroyed. The system reference arrives only when gameplay starts, so an OnEnable
 * before then does nothing, and the gameplay-started callback adds the volume if the component is
 * active. The _isAdded flag keeps adds and removes paired, so repeated enable or disable calls
 * never register or remove the volume twice.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class VolumeStealthVolumeBehaviour : MonoBehaviour
	{
		private enum EStealthVolumeType
		{
			Detection,
			Safe
		}

		[SerializeField]
		private StealthVolumeBehaviour _stealthVolume;
		[SerializeField]
		private EStealthVolumeType _stealthVolumeType;

		private StealthSystem _stealthSystem;
		/// <summary>
		/// True from a successful add until the next remove.
		/// </summary>
		private bool _isAdded;

		private void Awake()
		{

		}

		private void Start()
		{
			// This callback may arrive after OnEnable has already run; the isActiveAndEnabled
			// check keeps a disabled or inactive object from adding its volume.
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_stealthSystem = gameState.StealthSystem;

				if (isActiveAndEnabled)
				{
					AddVolume();
				}
			});
		}

		private void OnDestroy()
		{
			RemoveVolume();
		}

		private void OnEnable()
		{
			AddVolume();
		}

		private void OnDisable()
		{
			RemoveVolume();
		}

		private void AddVolume()
		{
			if (_stealthSystem == null || _isAdded)
			{
				return;
			}

			switch (_stealthVolumeType)
			{
				case EStealthVolumeType.Detection:
					_stealthSystem.AddDetectionVolume(_stealthVolume.StealthVolume);
					break;
				case EStealthVolumeType.Safe:
					_stealthSystem.AddSafeVolume(_stealthVolume.StealthVolume);
					break;
				default:
					throw new System.ArgumentException("Unsupported StealthVolumeType.");
			}

			_isAdded = true;
		}
		
		private void RemoveVolume()
		{
			if (_stealthSystem == null || !_isAdded)
			{
				return;
			}

			switch (_stealthVolumeType)
			{
				case EStealthVolumeType.Detection:
					_stealthSystem.RemoveDetectionVolume(_stealthVolume.StealthVolume);
					break;
				case EStealthVolumeType.Safe:
					_stealthSystem.RemoveSafeVolume(_stealthVolume.StealthVolume);
					break;
				default:
					throw new System.ArgumentException("Unsupported StealthVolumeType.");
			}

			_isAdded = false;
		}
	}
}
