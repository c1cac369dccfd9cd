/*
 * Component that wraps its serialized Rigidbody in a RigidBodyPushable on Awake. After each
 * frame's updates it plays a push sound while the pushable is mounted, with the volume following
 * push speed.
 */
using Dravotec.Common.Pushables;
using UnityEngine;
namespace Dravotec.Common.Pushables
{
	public class RigidBodyPushableBehaviour : PushableBehaviour
	{
		[SerializeField] private Rigidbody _rigidbody;
		[SerializeField] private AudioSource _pushAudioSource;

		private IPushable _pushable;

		public override IPushable Pushable
		{
			get
			{
				return _pushable;
			}
		}

		private void Awake()
		{
			// RigidBodyPushable throws ArgumentNullException if _rigidbody is unassigned.
			_pushable = new RigidBodyPushable(_rigidbody);
		}

		private void LateUpdate()
		{
			UpdateAudio();
		}

		private void UpdateAudio()
		{
			if (_pushable == null)
				return;
			if (_pushAudioSource == null)
				return;

			if (!_pushAudioSource.isPlaying && _pushable.IsMounted)
			{
				// Starts silent; the volume is set from speed a few lines below in the same call.
				_pushAudioSource.volume = 0f;
				_pushAudioSource.Play();
			}

			if (_pushAudioSource.isPlaying && !_pushable.IsMounted)
			{
				_pushAudioSource.Stop();
				_pushAudioSource.volume = 0f;
			}

			if (_pushable.IsMounted)
			{
				// Speed in units per second is clamped to 0..1, so any speed of 1 or more plays at
				// full volume.
				_pushAudioSource.volume = Mathf.Clamp01((_pushable.Velocity).magnitude);
			}
		}
	}
}
