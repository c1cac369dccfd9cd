/*
 * Fades an AudioSource over a set time once the command executes, with the work done frame by
 * frame in Update. StartFading records the current volume, resets the timer and, unless the
 * inverse flag is set, starts playback. Each frame Update scales the recorded volume by the curve
 * at elapsed/duration. When that ratio reaches 1, StopFading restores the recorded volume and,
 * only in inverse mode, stops the source.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;

namespace AV_Origin
{
	public class FadeInAudioCommandBehaviour : CommandBehaviour
	{
		[SerializeField]
		private bool _inverseFade = false;

		[SerializeField]
		private float _fadeDuration = 5f;

		[SerializeField]
		private AudioSource _audioSource;

		[SerializeField]
		private AnimationCurve _curve;

		bool _isFading = false;
		float _originalVolume;

		float _elapsedTime = 0f;

		private void Awake ()
		{
			if (_audioSource == null) {
				throw new ArgumentNullException ("audioSource");
			}
		}

		protected override void DoExecute ()
		{
			StartFading ();
		}

		private void Update ()
		{
			if (_isFading) {

				_elapsedTime += Time.deltaTime;
				var currentTime = _elapsedTime / _fadeDuration;

				if (_inverseFade) {
					_audioSource.volume = _originalVolume - (_originalVolume * _curve.Evaluate(currentTime));
				} else {
					_audioSource.volume = _originalVolume * _curve.Evaluate(currentTime);
				}


				// The ratio is checked after the volume is set, so the last frame applies the
				// curve at a value of 1 or a little past it.
				if (currentTime >= 1.0f) {
					StopFading ();
				}
			}
		}

		private void StartFading ()
		{
			_isFading = true;
			_originalVolume = _audioSource.volume;
			_elapsedTime = 0f;

			if (!_inverseFade) {
				_audioSource.Play();
			}
		}

		private void StopFading ()
		{
			_isFading = false;

			if (_inverseFade) {
				_audioSource.Stop();
			}
			_audioSource.volume = _originalVolume;
		}
	}


}
