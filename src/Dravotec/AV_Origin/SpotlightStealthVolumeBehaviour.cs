/*
 * Turns a spotlight into a stealth detection volume during Awake, optionally requiring an
 * unobstructed raycast from the light to each detection point.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class SpotlightStealthVolumeBehaviour : StealthVolumeBehaviour
	{
		[SerializeField]
		private Light _light;

		[SerializeField]
		private float _lightConeMultiplier = 1.0f;

		[SerializeField]
		private bool _useRaycast;

		[SerializeField]
		private LayerMask _raycastLayer;

		private ConeVolume _lightCone;
		private IStealthVolume _stealthVolume;

		public override IStealthVolume StealthVolume
		{
			get { return _stealthVolume; }
		}

		private void Awake()
		{
			// The cone uses half the spot angle, scaled by the multiplier: a 60 degree spot with
			// multiplier 1.5 gives 45. The light range sets the cone's length.
			_lightCone = new ConeVolume(_light.transform, _light.spotAngle / 2.0f * _lightConeMultiplier, _light.range);

			if (_useRaycast)
			{
				_stealthVolume = new VolumeStealthVolume(_lightCone, _light.transform, _raycastLayer);
			}
			else
			{
				_stealthVolume = new VolumeStealthVolume(_lightCone);
			}
		}
	}
}
