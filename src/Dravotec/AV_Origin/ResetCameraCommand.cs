using System;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command reseting third person camera to chosen angle. The angle is not absolute.
	/// </summary>
	public class ResetCameraCommand : ICommand
	{
		private readonly ThirdPersonCamera thirdPersonCamera;
		private readonly float _relativeAngle;
		
		/// <summary>
		/// relativeAngle is forwarded unchanged to Reset, which treats it as relative, not
		/// absolute.
		/// </summary>
		public ResetCameraCommand(ThirdPersonCamera thirdPersonCamera, float relativeAngle)
		{
			if (thirdPersonCamera == null) {
				throw new ArgumentNullException("thirdPersonCamera");
			}
			
			this.thirdPersonCamera = thirdPersonCamera;
			_relativeAngle = relativeAngle;
		}

		public void Execute()
		{
			thirdPersonCamera.Reset(_relativeAngle);
		}
	}
}
