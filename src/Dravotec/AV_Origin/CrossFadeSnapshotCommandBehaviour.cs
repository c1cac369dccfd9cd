/*
 * When the command executes, moves the assigned mixer to the single assigned snapshot at full
 * weight over the configured number of seconds.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace Dravotec.AV_Origin {
	public class CrossFadeSnapshotCommandBehaviour : CommandBehaviour {
		
		[SerializeField]
		AudioMixer _mixer;

		[SerializeField]
		AudioMixerSnapshot _snapshot;

		[SerializeField]
		public float _transitionSeconds = 0.33f;

		void Awake ()
		{
		}

		protected override void DoExecute ()
		{

			// A one-element weight array of 1.0 makes the target blend consist entirely of this
			// snapshot.
			_mixer.TransitionToSnapshots( new AudioMixerSnapshot[] { _snapshot },
			                             new float[] { 1.0f }, _transitionSeconds );
		}
	}
}
