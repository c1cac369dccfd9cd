/*
 * Shapes raw yaw and pitch deltas from a controller. Each axis is divided by the maximum input and
 * clamped to -1..1, then squared with its sign kept. A float lerper eases the result toward that
 * target, with a blend time that scales with the distance still to cover. Finally the value is
 * scaled back by the maximum input and the per-axis sensitivity. The lerpers keep their state
 * between calls and are advanced by the frame's delta time on each call.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ControllerCameraInputProcessor : ICameraInputProcessor
	{
		private readonly float _yawSensitivity;
		private readonly float _pitchSensitivity;
		private readonly float _maxInput;
		private readonly float _blendTime;

		private readonly Dravotec.Common.ValueLerpers.FloatLerper _yawLerper;
		private readonly Dravotec.Common.ValueLerpers.FloatLerper _pitchLerper;

		public ControllerCameraInputProcessor(float yawSensitivity = 1, float pitchSensitivity = 1, float maxInput = 1, float blendTime = 0.4f)
		{
			_yawSensitivity = yawSensitivity;
			_pitchSensitivity = pitchSensitivity;
			_maxInput = maxInput;
			_blendTime = blendTime;

			_yawLerper = new Dravotec.Common.ValueLerpers.FloatLerper(smoothInterpolate: false);
			_pitchLerper = new Dravotec.Common.ValueLerpers.FloatLerper(smoothInterpolate: false);
		}

		public void ProcessInput(float dTime, ref float dYaw, ref float dPitch)
		{
			var yawX = Mathf.Clamp(dYaw / _maxInput, -1, 1);
			var pitchX = Mathf.Clamp(dPitch / _maxInput, -1, 1);

			// Squaring softens the response near the centre: with maxInput 1, an input of 0.5
			// targets 0.25 and an input of -0.5 targets -0.25.
			var targetYaw = yawX * yawX * Mathf.Sign(dYaw);
			var targetPitch = pitchX * pitchX * Mathf.Sign(dPitch);

			if (ShouldBlend(_yawLerper, targetYaw))
			{
				// The blend time is proportional to the gap, with a floor of 0.001. Moving from 0
				// to 0.25 with the default blend time of 0.4 gives 0.25 * 0.4 = 0.1.
				var fraction = Mathf.Clamp(Mathf.Abs(targetYaw - _yawLerper.Value), 0.001f, 1f);
				var time = fraction * _blendTime;
				_yawLerper.BlendTo(targetYaw, time);
			}
			if (ShouldBlend(_pitchLerper, targetPitch))
			{
				var fraction = Mathf.Clamp(Mathf.Abs(targetPitch - _pitchLerper.Value), 0.001f, 1f);
				var time = fraction * _blendTime;
				_pitchLerper.BlendTo(targetPitch, time);
			}

			_yawLerper.OnUpdate(Time.deltaTime);
			_pitchLerper.OnUpdate(Time.deltaTime);

			var yawInput = _yawLerper.Value;
			var pitchInput = _pitchLerper.Value;

			dYaw = yawInput * _maxInput * _yawSensitivity;
			dPitch = pitchInput * _maxInput * _pitchSensitivity;
		}

		private bool ShouldBlend(Dravotec.Common.ValueLerpers.FloatLerper lerper, float value)
		{
			// A new blend starts when the lerper is idle, or when the new target is larger in
			// magnitude than the current one. A smaller target that arrives mid-blend is ignored
			// until the current blend ends.
			if (!lerper.IsBlending || Mathf.Abs(lerper.Target) < Mathf.Abs(value))
			{
				return true;
			}
			return false;
		}
	}
}
