/*
 * Unity component that builds a ThirdPersonCamera and its input controller from inspector fields
 * in Start, then drives both from LateUpdate. Each state component assigned in the inspector
 * contributes its State, and one of them is chosen as the default. On each LateUpdate the
 * controller is updated before the camera, and both are skipped until Start has created them.
 * OnDestroy disposes the camera.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ThirdPersonCameraBehaviour : MonoBehaviour
	{
		private ThirdPersonCamera _thirdPersonCamera;
		private ThirdPersonCameraController _thirdPersonCameraController;

		[Header("Components")]
		[SerializeField]
		private CharacterMotionSystemBehaviour _characterMotionSystem;
		[SerializeField]
		private Transform _attachTransform;
		[SerializeField]
		private Transform _cameraTransform;
		[SerializeField]
		private Camera _camera;

		[Header("States")]
		[SerializeField]
		private ThirdPersonCameraStateBehaviour _defaultState;
		[SerializeField]
		private ThirdPersonCameraStateBehaviour[] _allStates;

		[SerializeField]
		private float _yawAxisSpeed = 1f;
		[SerializeField]
		private float _pitchAxisSpeed = 1f;
		[SerializeField]
		[Header("Config")]
		private float _minPitch = -45f;
		[SerializeField]
		private float _maxPitch = 45f;
		[SerializeField]
		private float _camAdjustFollowCamDelay = 2f;
		[SerializeField]
		private float _camAdjustFollowCamBlendDuration = 1f;
		[SerializeField]
		private float _smallCollisionSphereRadius = 0.05f;
		[SerializeField]
		private float _largeCollisionSphereRadius = 0.3f;

		/// <summary>
		/// Axis names handed to ThirdPersonCameraController together with the yaw and pitch axis
		/// speeds.
		/// </summary>
		private const string _yawAxisInputName = "RotationX";
		private const string _pitchAxisInputName = "RotationY";

		[Header("Collision")]
		[SerializeField]
		private LayerMask _collisionMask;

		public ThirdPersonCamera ThirdPersonCamera
		{
			get
			{
				return _thirdPersonCamera;
			}
		}

		public ThirdPersonCameraController ThirdPersonCameraController
		{
			get
			{
				return _thirdPersonCameraController;
			}
		}

		public Camera Camera
		{
			get
			{
				return _camera;
			}
		}

		public Transform CameraTransform
		{
			get
			{
				return _cameraTransform;
			}
		}

		private void Awake()
		{
		}

		/// <summary>
		/// Building here rather than in Awake means the referenced components have already run
		/// their own Awake when their State and CharacterMotionSystem are read.
		/// </summary>
		private void Start()
		{
			_thirdPersonCamera = new ThirdPersonCamera(_characterMotionSystem.CharacterMotionSystem, _attachTransform, _cameraTransform,
				_defaultState.State,
				System.Array.ConvertAll(_allStates, s => s.State),
				_minPitch, 
				_maxPitch, 
				_camAdjustFollowCamDelay,
				_camAdjustFollowCamBlendDuration,
				_collisionMask, 
				_smallCollisionSphereRadius,
				_largeCollisionSphereRadius);

			_thirdPersonCameraController = new ThirdPersonCameraController(_thirdPersonCamera, _yawAxisInputName, _pitchAxisInputName, _yawAxisSpeed, _pitchAxisSpeed);
		}

		/// <summary>
		/// Only the camera is disposed and cleared; the controller reference is left as it is.
		/// </summary>
		private void OnDestroy()
		{
			if (null != _thirdPersonCamera)
			{
				_thirdPersonCamera.Dispose();
				_thirdPersonCamera = null;
			}
		}

		/// <summary>
		/// LateUpdate runs after every Update, so the camera works from the positions of this
		/// frame. The controller runs first, so anything it changes on the camera is used by the
		/// camera update in the same frame.
		/// </summary>
		private void LateUpdate()
		{
			if (null != _thirdPersonCameraController)
			{
				_thirdPersonCameraController.OnUpdate();
			}
			if (null != _thirdPersonCamera)
			{
				_thirdPersonCamera.OnUpdate();
			}
		}

		/// <summary>
		/// The camera exists only after Start, so nothing is drawn in the editor outside play mode.
		/// </summary>
		private void OnDrawGizmos()
		{
			if (_thirdPersonCamera != null)
			{
				_thirdPersonCamera.OnDrawGizmos();
			}
		}
	}
}
