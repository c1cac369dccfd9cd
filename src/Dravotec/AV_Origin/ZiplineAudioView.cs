/*
 * Plays a looping ride sound whose volume follows the zipline avatar's speed, and a one-shot sound
 * on detach, driven by the sibling ZiplineBehaviour's controller events.
 */
using UnityEngine;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
	[RequireComponent(typeof(ZiplineBehaviour))]
	public class ZiplineAudioView : MonoBehaviour
	{
		/// <summary>
		/// Speed at which volume reaches 1; InverseLerp clamps, so speed 3 gives 0.5 and 6 or more
		/// gives 1.
		/// </summary>
		const float _maxSpeedVolume = 6f;

		[SerializeField] AudioSource _audioSource = null;
		[SerializeField] AudioSource _detachSource = null;

		IZiplineAvatar     _ziplineAvatar;
		IZiplineController _ziplineController;

		void Awake()
		{
		}

		void Start()
		{
			var ziplineBehaviour = GetComponent<ZiplineBehaviour>();
			_ziplineAvatar = ziplineBehaviour.ZiplineAvatar;
			_ziplineController = ziplineBehaviour.ZiplineController;

			_ziplineController.OnAtachedEvent += HandleAttachedEvent;
			_ziplineController.OnDetachedEvent += HandleDetachedEvent;
		}

		void OnDestroy()
		{
			if (_ziplineController != null)
			{
				_ziplineController.OnAtachedEvent -= HandleAttachedEvent;
				_ziplineController.OnDetachedEvent -= HandleDetachedEvent;
			}
		}

		void LateUpdate()
		{
			if (_ziplineController.IsOnZipline)
				_audioSource.volume = Mathf.InverseLerp(0f, _maxSpeedVolume, _ziplineAvatar.Velocity);
		}

		void HandleAttachedEvent(IZiplineController controller)
		{
			// Starts silent so the loop does not play at full volume before the next LateUpdate
			// sets it from speed.
			_audioSource.volume = 0f;
			_audioSource.Play();
		}

		void HandleDetachedEvent(IZiplineController controller)
		{
			_audioSource.Stop();
			_detachSource.Play();
		}
	}
}
