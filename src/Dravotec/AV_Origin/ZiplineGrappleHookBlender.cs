/*
 * Turns a named child transform between its starting local rotation and a configured zipline
 * rotation. It eases toward the zipline rotation while the gameplay zipline controller is on a
 * zipline, and back otherwise.
 */
using UnityEngine;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{
	public class ZiplineGrappleHookBlender : MonoBehaviour
	{
		[SerializeField] float _blendTime = 0.25f;

		[SerializeField] ChildObjectFinderBehaviour _childObjectFinder;
		[SerializeField] string _objectName;

		[SerializeField] Vector3 _onZiplineRotation;

		Quaternion _defaultRotation;
		Quaternion _ziplineRotation;

		IZiplineController _ziplineController;

		Transform _targetTransform;

		float _currentBlendProgress;
		void Awake()
		{
			_targetTransform = _childObjectFinder.GetObject(_objectName).transform;
			_defaultRotation = _targetTransform.localRotation;
			_ziplineRotation = Quaternion.Euler(_onZiplineRotation);
		}

		void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent(gameState =>
			{
				_ziplineController = gameState.ZiplineBehaviour.ZiplineController;
			});
		}

		void Update()
		{
			if (_ziplineController == null)
				return;

			// Skips frames where no time has passed, such as while time is scaled to zero.
			if (Time.deltaTime == 0)
				return;

			// Rate is 1/_blendTime per second: with 0.25 s a full swing takes 0.25 s, and
			// reversing midway continues from the current progress.
			_currentBlendProgress =
				Mathf.Clamp01(_currentBlendProgress + Time.deltaTime/_blendTime*(_ziplineController.IsOnZipline ? 1 : -1));

			_targetTransform.localRotation = Quaternion.Slerp(_defaultRotation, _ziplineRotation, _currentBlendProgress);
		}
	}
}
