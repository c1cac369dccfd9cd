using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// A wrapper around Mathf.SmoothDamp.
	/// </summary>
	public class SmoothDampWrapper
	{
		/// <summary>
		/// Gets the the current value.
		/// </summary>
		public float Value
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the target value.
		/// </summary>
		public float Target
		{
			get;
			private set;
		}

		private float _smoothTime;
		private float _velocity;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="smoothTime">The smooth time passed to the Mathf.SmoothDamp function.</param>
		public SmoothDampWrapper(float smoothTime)
		{
			_smoothTime = smoothTime;
		}

		/// <summary>
		/// Sets the smooth time passed to the Mathf.SmoothDamp function.
		/// </summary>
		public void SetSmoothTime(float smoothTime)
		{
			_smoothTime = smoothTime;
		}

		/// <summary>
		/// Sets the current and target value. This method does not start the damp and everything is set immediately to the new value.
		/// </summary>
		public void SetValue(float value)
		{
			// Clearing the velocity makes the next damp start from rest. Target is left unchanged,
			// so later updates move the value back toward the old target.
			_velocity = 0;
			Value = value;
		}

		/// <summary>
		/// Sets the target value. The damp will continue over time to the target value.
		/// </summary>
		public void SetTarget(float target)
		{
			Target = target;
		}

		/// <summary>
		/// Performs the Mathf.SmoothDamp function to set the <see cref="Value"/>.
		/// </summary>
		public void OnUpdate()
		{
			// Skips the step while time is paused, so the value and the velocity stay unchanged.
			if (Time.deltaTime == 0)
			{
				return;
			}

			Value = Mathf.SmoothDamp(Value, Target, ref _velocity, _smoothTime);
		}
	}
}
