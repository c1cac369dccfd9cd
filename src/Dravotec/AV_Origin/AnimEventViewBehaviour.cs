/*
 * Turns animation events and motion-state changes into sound. Each event handler passes its event
 * data and the OnPlayAudioClip callback to the settings object. Two flags carry state between
 * events. One marks whether the next shimmy is the first since the last pull-up or release. The
 * other records a zipline ride that the next fall landing consumes. Sounds play through one
 * AudioSource only after gameplay has started and while the character is alive.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class AnimEventViewBehaviour : MonoBehaviour
	{
		[SerializeField] private CharacterMotionSystemBehaviour _motionSystem;
		[SerializeField] private AnimEventRecieverBehaviour _animEventReciever;
		[SerializeField] private AnimEventSettings _animEventSettings;
		[SerializeField] private AudioSource _audioSource;

		/// <summary>
		/// True at start and after every pull-up or release, and cleared after each shimmy, so only
		/// the first shimmy of a hang receives true.
		/// </summary>
		private bool _isFirstShimmy = true;
		/// <summary>
		/// Set when the zipline motion state activates and cleared by the next fall landing, so the
		/// post-zipline landing settings run once per ride.
		/// </summary>
		private bool _wasOnZipline;

		private DeathBehaviour _deathBehaviour;

		private void Awake()
		{
		}

		private void Start()
		{
			_motionSystem.CharacterMotionSystem.OnStateActivatedEvent += HandleMotionStateActivatedEvent;

			_animEventReciever.OnFallLand += HandleFallLandEvent;
			_animEventReciever.OnHangImpact += HandleHangImpactEvent;
			_animEventReciever.OnHangPullUp += HandleHangPullUpEvent;
			_animEventReciever.OnHangRelease += HandleHangReleaseEvent;
			_animEventReciever.OnHangStartShimmy += HandleHangStartShimmyEvent;
			_animEventReciever.OnStartJump += HandleStartJumpEvent;
			_animEventReciever.OnPullFinish += HandlePullFinishEvent;

			// _deathBehaviour is only filled when gameplay starts; until then OnPlayAudioClip
			// drops every clip.
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
				{
					_deathBehaviour = gameState.GameplayBehaviour.deathBehaviour;
				});
		}

		private void OnDestroy()
		{
			_motionSystem.CharacterMotionSystem.OnStateActivatedEvent -= HandleMotionStateActivatedEvent;

			_animEventReciever.OnFallLand -= HandleFallLandEvent;
			_animEventReciever.OnHangImpact -= HandleHangImpactEvent;
			_animEventReciever.OnHangPullUp -= HandleHangPullUpEvent;
			_animEventReciever.OnHangRelease -= HandleHangReleaseEvent;
			_animEventReciever.OnHangStartShimmy -= HandleHangStartShimmyEvent;
			_animEventReciever.OnStartJump -= HandleStartJumpEvent;
			_animEventReciever.OnPullFinish -= HandlePullFinishEvent;
		}

		private void HandleFallLandEvent(object sender, FallLandEventArgs e)
		{
			if (_animEventSettings == null)
				return;

			_animEventSettings.HandleFallLandSettings(e.SurfaceTag, e.FallSpeed, OnPlayAudioClip);

			// The normal landing settings run first; the extra post-zipline settings are added
			// only on the first landing after a zipline.
			if (_wasOnZipline)
			{
				_animEventSettings.HandleLandPostZiplineSettings(OnPlayAudioClip);
				_wasOnZipline = false;
			}
		}

		private void HandleHangImpactEvent(object sender, HangTypeEventArgs e)
		{
			if (_animEventSettings == null)
				return;

			_animEventSettings.HandleHangImpactSettings(e.HangSurfaceTag, OnPlayAudioClip);
		}

		private void HandleHangPullUpEvent(object sender, EventArgs e)
		{
			if (_animEventSettings == null)
				return;

			_animEventSettings.HandleHangPullUpSettings(OnPlayAudioClip);

			_isFirstShimmy = true;
		}

		private void HandleHangReleaseEvent(object sender, EventArgs e)
		{
			if (_animEventSettings == null)
				return;

			_animEventSettings.HandleHangReleaseSettings(OnPlayAudioClip);

			_isFirstShimmy = true;
		}

		private void HandleHangStartShimmyEvent(object sender, HangTypeEventArgs e)
		{
			if (_animEventSettings == null)
				return;

			_animEventSettings.HandleHangStartShimmySettings(e.HangSurfaceTag, _isFirstShimmy, OnPlayAudioClip);

			_isFirstShimmy = false;
		}

		private void HandleStartJumpEvent(object sender, EventArgs e)
		{
			if (_animEventSettings == null)
				return;

			_animEventSettings.HandleStartJumpSettings(OnPlayAudioClip);
		}

		private void HandlePullFinishEvent(object sender, EventArgs e)
		{
			if (_animEventSettings == null)
				return;

			_animEventSettings.HandlePullFinishSettings(OnPlayAudioClip);
		}

		private void HandleMotionStateActivatedEvent(ICharacterMotionState state)
		{
			if (state == _motionSystem.ZiplineMotionState)
			{
				_wasOnZipline = true;
			}
		}

		/// <summary>
		/// Ignores the clip while no death behaviour is known or the character is dead; otherwise
		/// it is played as a one-shot so overlapping clips do not cut each other off.
		/// </summary>
		private void OnPlayAudioClip(AudioClip clip)
		{
			if (_deathBehaviour == null)
				return;

			if (_deathBehaviour.IsDead)
				return;
			
			_audioSource.PlayOneShot(clip);
		}
	}


}
