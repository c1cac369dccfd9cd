/*
 * Fades an AudioSource over a set time once the command executes, with the work done frame by
 * frame in Update. StartFading records the current volume, resets the timer and, only in inverse
 * mode, starts playback. Each frame Update scales the recorded volume by the curve at
 * elapsed/duration. When that ratio reaches 1, StopFading restores the recorded volume and,
 * outside inverse mode, stops the source.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
namespace AV_Origin
{
	public class FadeAudioCommandBehaviour : CommandBehaviour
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
					// Inverse mode uses the curve's complement. A curve value of 0.25 with a start
					// volume of 0.8 gives 0.8 - 0.2 = 0.6.
					_audioSource.volume = _originalVolume - (_originalVolume * _curve.Evaluate(currentTime));
				} else {
					_audioSource.volume = _originalVolume * _curve.Evaluate(currentTime);
				}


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

			if (_inverseFade) {
				_audioSource.Play();
			}


		}

		private void StopFading ()
		{
			_isFading = false;

			if (!_inverseFade) {
				_audioSource.Stop();
			}
			// The volume is put back so that the next StartFading records the same level again,
			// not the faded one.
			_audioSource.volume = _originalVolume;
		}
	}


}
