using UnityEngine;
using Dravotec.Common.PriorityStateMachine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Base class for implementing <see cref="IThirdPersonCameraState"/>s.
	/// </summary>
	public abstract class BaseThirdPersonCameraState : IThirdPersonCameraState
	{
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.OnBecameActiveEvent" />.
		/// </summary>
		public event ContextEventHandler<IThirdPersonCameraState> OnBecameActiveEvent;

		/// <summary>
		/// See <see cref="IThirdPersonCameraState.OnBecameInactiveEvent" />.
		/// </summary>
		public event ContextEventHandler<IThirdPersonCameraState> OnBecameInactiveEvent;

		/// <summary>
		/// See <see cref="IThirdPersonCameraState.IsActive" />.
		/// </summary>
		public bool IsActive
		{
			get;
			private set;
		}

		/// <summary>
		/// See <see cref="IPriorityState.Priority" />.
		/// </summary>
		public int Priority
		{
			get;
			private set;
		}

		/// <summary>
		/// See <see cref="IThirdPersonCameraState.CameraDistance" />.
		/// </summary>
		public abstract float CameraDistance { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.CameraAttachOffset" />.
		/// </summary>
		public abstract Vector3 CameraAttachOffset { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.CameraOffset" />.
		/// </summary>
		public abstract Vector3 CameraOffset { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.MinFollowCamSpeed" />.
		/// </summary>
		public abstract float MinFollowCamSpeed { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.MaxFollowCamSpeed" />.
		/// </summary>
		public abstract float MaxFollowCamSpeed { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.FollowCamFactor" />.
		/// </summary>
		public abstract float FollowCamFactor { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.YawRotation" />.
		/// </summary>
		public abstract float YawRotation { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.YawLerpTime" />.
		/// </summary>
		public abstract float YawLerpTime { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.SmoothingMethod" />.
		/// </summary>
		public abstract ThirdPersonCamera.ECameraSmoothingMethod SmoothingMethod { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.SmoothFactor" />.
		/// </summary>
		public abstract float SmoothFactor { get; }
		/// <summary>
		/// See <see cref="IThirdPersonCameraState.YSmoothTime" />.
		/// </summary>
		public abstract float YSmoothTime { get; }

		/// <summary>
		/// Constructor.
		/// </summary>
		public BaseThirdPersonCameraState(int priority)
		{
			Priority = priority;
		}

		/// <summary>
		/// See <see cref="IPriorityState.Activate"/> and <see cref="IThirdPersonCameraState.OnBecameActiveEvent"/>.
		/// </summary>
		public virtual void Activate()
		{
			IsActive = true;
			EventHelper.RaiseEvent(this, OnBecameActiveEvent);
		}

		/// <summary>
		/// See <see cref="IPriorityState.Deactivate"/> and <see cref="IThirdPersonCameraState.OnBecameInactiveEvent"/>.
		/// </summary>
		public virtual void Deactivate()
		{
			IsActive = false;
			EventHelper.RaiseEvent(this, OnBecameInactiveEvent);
		}

		/// <summary>
		/// See <see cref="IPriorityState.TestActivate"/>.
		/// </summary>
		public abstract bool TestActivate();

		/// <summary>
		/// See <see cref="IPriorityState.TestDeactivate"/>.
		/// </summary>
		public abstract bool TestDeactivate();

		/// <summary>
		/// See <see cref="IThirdPersonCameraState.OnUpdate"/>.
		/// </summary>
		public abstract void OnUpdate();
	}
}
