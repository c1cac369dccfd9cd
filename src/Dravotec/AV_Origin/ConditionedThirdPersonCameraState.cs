/*
 * Supplies a third-person camera state whose framing and smoothing values are fixed at
 * construction and whose activation and deactivation checks come from two caller-supplied
 * callbacks. The base class keeps the priority, the active flag and the events. This class only
 * stores the values and returns them unchanged from the overriding properties. TestActivate and
 * TestDeactivate invoke their callbacks on every call, so the callbacks alone decide when the
 * state should switch. OnUpdate does nothing.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// A <see cref="BaseThirdPersonCameraState"/> where the activate and deactivating conditions are implemented through callback functions.
	/// </summary>
	public class ConditionedThirdPersonCameraState : BaseThirdPersonCameraState
	{
		/// <summary>
		/// Callback types for the two tests; each returns true when the state should change.
		/// </summary>
		public delegate bool ShouldActivate();
		public delegate bool ShouldDeactivate();

		private readonly float _cameraDistance;
		private readonly Vector3 _cameraAttachOffset;
		private readonly Vector3 _cameraOffset;
		private readonly float _minFollowCamSpeed;
		private readonly float _maxFollowCamSpeed;
		private readonly float _followCamFactor;
		private readonly float _yawRotation;
		private readonly float _yawLerpTime;
		private readonly ThirdPersonCamera.ECameraSmoothingMethod _smoothingMethod;
		private readonly float _smoothFactor;
		private readonly float _ySmoothTime;

		private readonly ShouldActivate _shouldActivate;
		private readonly ShouldDeactivate _shouldDeactivate;

		/// <summary>
		/// Constructor.
		/// </summary>
		public ConditionedThirdPersonCameraState(int priority,

			float cameraDistance,
			Vector3 cameraAttachOffset,
			Vector3 cameraOffset,
			float minFollowCamSpeed,
			float maxFollowCamSpeed,
			float followCamFactor,
			float yawRotation,
			float yawLerpTime,

			ShouldActivate shouldActivate,
			ShouldDeactivate shouldDeactivate,
			ThirdPersonCamera.ECameraSmoothingMethod smoothingMethod,
			float smoothFactor,
			float ySmoothTime)
			: base(priority)
		{
			// Both callbacks are checked up front because TestActivate and TestDeactivate invoke
			// them with no null check, so a null would otherwise fail only later, on the first
			// test.
			if (shouldActivate == null)
			{
				throw new System.ArgumentNullException("shouldActivate");
			}
			if (shouldDeactivate == null)
			{
				throw new System.ArgumentNullException("shouldDeactivate");
			}

			// None of the numeric values are validated or clamped; the properties return them
			// exactly as passed.
			_cameraDistance = cameraDistance;
			_cameraAttachOffset = cameraAttachOffset;
			_cameraOffset = cameraOffset;

			_shouldActivate = shouldActivate;
			_shouldDeactivate = shouldDeactivate;
			_minFollowCamSpeed = minFollowCamSpeed;
			_maxFollowCamSpeed = maxFollowCamSpeed;
			_followCamFactor = followCamFactor;
			_yawRotation = yawRotation;
			_yawLerpTime = yawLerpTime;
			_smoothingMethod = smoothingMethod;
			_smoothFactor = smoothFactor;
			_ySmoothTime = ySmoothTime;
		}

		public override float CameraDistance
		{
			get
			{
				return _cameraDistance;
			}
		}
		public override Vector3 CameraAttachOffset
		{
			get
			{
				return _cameraAttachOffset;
			}
		}
		public override Vector3 CameraOffset
		{
			get
			{
				return _cameraOffset;
			}
		}
		public override float MinFollowCamSpeed
		{
			get
			{
				return _minFollowCamSpeed;
			}
		}
		public override float MaxFollowCamSpeed
		{
			get
			{
				return _maxFollowCamSpeed;
			}
		}
		public override float FollowCamFactor
		{
			get
			{
				return _followCamFactor;
			}
		}
		public override float YawRotation
		{
			get
			{
				return _yawRotation;
			}
		}
		public override float YawLerpTime
		{
			get
			{
				return _yawLerpTime;
			}
		}
		public override ThirdPersonCamera.ECameraSmoothingMethod SmoothingMethod
		{
			get
			{
				return _smoothingMethod;
			}
		}
		public override float SmoothFactor
		{
			get
			{
				return _smoothFactor;
			}
		}
		public override float YSmoothTime
		{
			get
			{
				return _ySmoothTime;
			}
		}

		/// <summary>
		/// The callback is invoked on each test with no caching, so its answer may change from one
		/// call to the next.
		/// </summary>
		public override bool TestActivate()
		{
			return _shouldActivate();
		}

		public override bool TestDeactivate()
		{
			return _shouldDeactivate();
		}

		/// <summary>
		/// Empty because this state keeps no per-frame data; all of its values are fixed at
		/// construction.
		/// </summary>
		public override void OnUpdate()
		{
		}
	}
}
