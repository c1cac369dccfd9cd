using UnityEngine;

namespace Dravotec.Common.Zipline
{
	/// <summary>
	/// Unity component that owns a ZiplineAvatar on the avatar root and a ZiplineController that
	/// moves it, driving the controller every frame from Update.
	/// </summary>
	public class ZiplineBehaviour : MonoBehaviour
	{
		[Header("Components")]
		[SerializeField]
		protected Transform _avatarRoot;

		[Header("Zipline Settings")]
		[SerializeField]
		protected Vector3 _avatarOffset = Vector3.zero;
		[SerializeField]
		protected float _avatarAcceleration = 9.81f;

		private ZiplineAvatar _ziplineAvatar;
		private ZiplineController _ziplineController;

		public IZiplineController ZiplineController
		{
			get { return _ziplineController; }
		}

		public IZiplineAvatar ZiplineAvatar
		{
			get { return _ziplineAvatar; }
		}

		protected virtual void Awake()
		{
			// Created in Awake, so other components must not use the controller from their own
			// Awake before this one has run.
			_ziplineAvatar = new ZiplineAvatar(_avatarRoot);
			_ziplineAvatar.AvatarOffset = _avatarOffset;
			_ziplineAvatar.Acceleration = _avatarAcceleration;

			_ziplineController = new ZiplineController(_ziplineAvatar);
		}

		protected virtual void Update()
		{
			_ziplineController.OnUpdate();
		}

		/// <summary>
		/// Puts the avatar back on the line after animation has run, so it stays where the
		/// controller moved it this frame.
		/// </summary>
		protected virtual void LateUpdate()
		{
			if (_ziplineController.IsOnZipline)
			{
				Vector3 forward = _ziplineController.Zipline.GetForward(_ziplineController.AvatarZiplineFraction);
				forward.y = 0;
				if (forward != Vector3.zero)
				{
					_ziplineAvatar.Rotation = Quaternion.LookRotation(forward, Vector3.up);
				}
				_ziplineAvatar.Position = _ziplineController.Zipline.GetPosition(_ziplineController.AvatarZiplineFraction);
			}
		}
	}
}
