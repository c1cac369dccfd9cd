/*
 * Scales yaw and pitch deltas by one shared sensitivity, with no smoothing and no state kept
 * between calls.
 */
namespace Dravotec.AV_Origin
{
	public class DirectCameraInputProcessor : ICameraInputProcessor
	{
		private readonly float _sensitivity;

		public DirectCameraInputProcessor(float sensitivity = 1)
		{
			_sensitivity = sensitivity;
		}

		public void ProcessInput(float dTime, ref float dYaw, ref float dPitch)
		{
			dYaw = dYaw * _sensitivity;
			dPitch = dPitch * _sensitivity;
		}
	}
}
