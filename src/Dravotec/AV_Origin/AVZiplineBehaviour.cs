/*
 * Blends the player character onto and off a zipline and hands movement between the zipline and
 * the character motion system. On attaching, it caches the character's pose and eases the avatar
 * from that pose to the zipline pose. On detaching, it passes the ride speed back to the motion
 * system and levels the avatar's rotation. LateUpdate advances whichever blend is active. When
 * _useInput is set, motion and whip input is blocked while riding, and the release button
 * detaches.
 */
using UnityEngine;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
	public class AVZiplineBehaviour : ZiplineBehaviour
	{
		[SerializeField, Header("AVZiplineBehaviour Components")] Animator _avatarAnimator;
		[SerializeField] CharacterMotionSystemBehaviour _motionSystem = null;
		[SerializeField] bool _useInput;

		/// <summary>
		/// Speed given to the zipline avatar once the attach blend finishes; while that blend runs,
		/// its start velocity is held at 0 so the avatar stays where the blend puts it.
		/// </summary>
		[SerializeField, Header("AVZiplineBehaviour Settings")]
		float _ziplineEnterStartVelocity = 1f;

		/// <summary>
		/// Scales the zipline avatar's speed when it becomes the motion system's velocity on
		/// detach, e.g. speed 5 with multiplier 1.2 gives 6 along the avatar root's forward.
		/// </summary>
		[SerializeField] float _exitZiplineVelocityMultiplier = 1f;

		[Header("Blend Settings")]
		[SerializeField] float _blendToZiplineDuration = 0.5f;
		[SerializeField] float _blendFromZiplineDuration = 0.25f;

		PlayerController _playerController = null;

		/// <summary>
		/// At most one of these is true: each event handler sets one and clears the other, and
		/// UpdateBlend clears both when progress reaches 1.
		/// </summary>
		bool _isBlendingToZipline;
		bool _isBlendingFromZipline;
		float _currentBlendProgress;

		Quaternion _cachedRotation;
		Vector3 _cachedPosition;

		float _currentBlendDuration;

		protected override void Awake()
		{
			base.Awake();
		}

		void Start()
		{
			// The player controller is only reachable once gameplay has started, so the blockers
			// are registered from that callback; OnDestroy checks it for null because the callback
			// may never have run.
			if (_useInput)
				GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
				{
					_playerController = gameState.GameplayBehaviour.playerController;
					_playerController.AddMotionControllerInputBlocker(IsInputBlocked);
					_playerController.AddWhipInputBlocker(IsInputBlocked);
				});

			ZiplineController.OnAtachingEvent += HandleZiplineAttachingEvent;
			ZiplineController.OnAtachedEvent += HandleZiplineAttachedEvent;
			ZiplineController.OnDetachedEvent += HandleZiplineDettachedEvent;
		}

		void OnDestroy()
		{
			if (_useInput && _playerController != null)
			{
				_playerController.RemoveMotionControllerInputBlocker(IsInputBlocked);
				_playerController.RemoveWhipInputBlocker(IsInputBlocked);
			}

			if (ZiplineController != null)
			{
				ZiplineController.OnAtachingEvent -= HandleZiplineAttachingEvent;
				ZiplineController.OnAtachedEvent -= HandleZiplineAttachedEvent;
				ZiplineController.OnDetachedEvent -= HandleZiplineDettachedEvent;
			}
		}

		protected override void Update()
		{
			if (_useInput && ZiplineController.IsOnZipline && _playerController != null &&
				!_playerController.IsPlayerInputBlocked && InputCacher.GetButtonDown("ReleaseRopeSwing"))
				ZiplineController.Detach();

			base.Update();
		}

		protected override void LateUpdate()
		{
			base.LateUpdate();

			// Runs after base.LateUpdate so the blend's writes to the avatar pose are the last
			// ones made here this frame.
			if (_isBlendingToZipline || _isBlendingFromZipline)
				UpdateBlend();
		}

		void UpdateBlend()
		{
			// Progress grows by deltaTime/duration each frame: with 0.5 s at 60 fps it rises about
			// 0.033 a frame and reaches 1 after about 30 frames.
			_currentBlendProgress = Mathf.Clamp01(_currentBlendProgress + Time.deltaTime / _currentBlendDuration);

			Quaternion startRotation = _cachedRotation;
			Quaternion endRotation;
			if (_isBlendingToZipline)
			{
				endRotation = ZiplineController.Avatar.Rotation;
			}
			else // if _isBlendingFromZipline
			{
				// Keeps only the horizontal part of the facing cached at detach, so the character
				// ends upright and facing the way it rode.
				Vector3 cachedForward = _cachedRotation * Vector3.forward;
				cachedForward.y = 0f;
				endRotation = Quaternion.LookRotation(cachedForward, Vector3.up);
			}

			ZiplineController.Avatar.Rotation = Quaternion.Slerp(startRotation, endRotation,
				SmoothInterpolate.interpolate(_currentBlendProgress));
			if (_isBlendingToZipline)
			{
				Vector3 startPosition = _cachedPosition;
				Vector3 endPosition = ZiplineController.Avatar.Position;
				ZiplineController.Avatar.Position = Vector3.Lerp(startPosition, endPosition,
					SmoothInterpolate.interpolate(_currentBlendProgress));

				ZiplineController.Avatar.SetStartVelocity(0f);
			}

			if (_currentBlendProgress >= 1f)
			{
				if (_isBlendingToZipline)
					ZiplineController.Avatar.SetStartVelocity(_ziplineEnterStartVelocity);

				_isBlendingToZipline = false;
				_isBlendingFromZipline = false;
			}
		}

		bool IsInputBlocked()
		{
			return ZiplineController != null && ZiplineController.IsOnZipline;
		}

		void HandleZiplineAttachingEvent(IZiplineController ziplineController)
		{
			_currentBlendProgress = 0f;
			_cachedRotation = _motionSystem.CharacterMotionSystem.CharacterController.transform.rotation;
			_cachedPosition = ZiplineController.Avatar.Position;
			_isBlendingToZipline = true;
			_isBlendingFromZipline = false;

			_currentBlendDuration = _blendToZiplineDuration;
		}

		void HandleZiplineAttachedEvent(IZiplineController ziplineController)
		{
		}

		void HandleZiplineDettachedEvent(IZiplineController ziplineController)
		{
			_motionSystem.CharacterMotionSystem.SetVelocity(_avatarRoot.forward * ZiplineController.Avatar.Velocity *
															_exitZiplineVelocityMultiplier);

			_currentBlendProgress = 0f;
			_cachedRotation = ZiplineController.Avatar.Rotation;

			_isBlendingToZipline = false;
			_isBlendingFromZipline = true;

			_currentBlendDuration = _blendFromZiplineDuration;
		}
	}
}
