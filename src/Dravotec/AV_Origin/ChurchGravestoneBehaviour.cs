/*
 * Gravestone whose UI graphics fade between a disabled and an enabled colour, alpha included. It
 * starts disabled instantly, and each toggle blends to the other colour over a quarter second.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Dravotec.AV_Origin
{
	public class ChurchGravestoneBehaviour : MonoBehaviour
	{
		[SerializeField]
		private Graphic[] _graphics;

		[SerializeField]
		private Color _disabledColor;

		[SerializeField]
		private Color _enabledColor;

		private bool _isOn;

		private void Awake()
		{
			SetEnabled(false, 0);
		}

		private void SetEnabled(bool enabled, float blendTime)
		{
			_isOn = enabled;
			for (int i = 0; i < _graphics.Length; i++)
			{
				_graphics[i].CrossFadeColor(enabled ? _enabledColor : _disabledColor, blendTime, false, true);
			}
		}

		public void ToggleGravestone()
		{
			SetEnabled(!_isOn, 0.25f);
		}
	}
}
