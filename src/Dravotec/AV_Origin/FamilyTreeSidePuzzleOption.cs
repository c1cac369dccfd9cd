/*
 * Text label for one side-puzzle option, which fades its colour over half a second to show the
 * default, highlighted or activated state. SetSelected and SetActive only choose a target colour;
 * Update carries out the fade.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class FamilyTreeSidePuzzleOption : MonoBehaviour
	{
		private bool _isActivated;

		[SerializeField] [Header("Activation")] private Transform _activatePushTransform;
		[SerializeField] private UnityEngine.UI.Text _text;
		[SerializeField] private Color _defaultColor;
		[SerializeField] private Color _selectedColor;
		[SerializeField] private Color _activeColor;
		
		private Vector3 _startPosition;
		private Vector3 _targetPosition;
		private Color _fromColor;
		private Color _toColor;
		/// <summary>
		/// float.MaxValue keeps Update idle until the first fade is requested.
		/// </summary>
		private float _progress = float.MaxValue;
		
		private void Awake()
		{
			SetSelected(false);
			_text.color = _defaultColor;
		}
		
		public void SetSelected(bool selected)
		{
			// The highlight wins; without it, an activated option returns to the active colour
			// rather than the default.
			BlendColor(selected ? _selectedColor : _isActivated ? _activeColor : _defaultColor);
		}
		
		public void SetActive(bool active)
		{
			_isActivated = active;
			BlendColor(active ? _activeColor : _defaultColor);
		}
		
		private void BlendColor(Color toColor)
		{
			_progress = 0f;
			// Each fade starts from the current colour, so an interrupted fade continues without a
			// jump.
			_fromColor = _text.color;
			_toColor = toColor;
		}
		
		private void Update()
		{
			if(_progress < 1f)
			{
				// Dividing by 0.5 makes progress reach 1 after half a second.
				_progress += Time.deltaTime / .5f;
				
				float p = SmoothInterpolate.interpolate(_progress);
				_text.color = Color.Lerp(_fromColor, _toColor, p);
			}
		}
	}
}
