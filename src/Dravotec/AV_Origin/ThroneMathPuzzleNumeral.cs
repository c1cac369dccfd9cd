/*
 * One numeral of the math puzzle: it slides its model vertically between six index slots and swaps
 * to the selection material while selected. MoveUp and MoveDown clamp the index and start a tween.
 * OnUpdate has to be called every frame to advance that tween over one second. While the tween
 * runs, further moves are ignored and IsCorrect reports false.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class ThroneMathPuzzleNumeral
	{
		private const float _animationDuration = 1.0f;

		private readonly Transform _transform;
		private readonly Renderer _renderer;

		private readonly Material _defaultMaterial;
		private readonly Material _selectedMaterial;

		private readonly int _correctIndex;

		private readonly Vector3 _defaultPosition;

		private int _currentIndex;

		private bool _isAnimating;

		private Vector3 _fromPosition;
		private Vector3 _toPosition;
		private float _progress;

		public ThroneMathPuzzleNumeral (GameObject model, Material selectionMaterial, int startPosition, int correctPosition)
		{
			if (model == null)
			{
				throw new System.ArgumentNullException ("model");
			}
			if (selectionMaterial == null)
			{
				throw new ArgumentNullException ("selectionMaterial");
			}

			_transform = model.transform;
			_renderer = model.GetComponent <Renderer> ();

			// The renderer's own material is kept so SetSelected can swap back to it.
			_defaultMaterial = _renderer.material;
			_selectedMaterial = selectionMaterial;

			_correctIndex = correctPosition;

			_defaultPosition = _transform.localPosition;
			SetPosition (startPosition);
		}

		public bool IsAnimating
		{
			get
			{
				return _isAnimating;
			}
		}
		public bool IsCorrect
		{
			get
			{
				return !_isAnimating && _currentIndex == _correctIndex;
			}
		}

		private Vector3 GetPositionForIndex (int index)
		{
			// Index 5 sits at the model's initial local position, and each lower index is 0.864
			// units further down. For example, index 2 gives a y offset of (5-2)*-0.864 = -2.592.
			return _defaultPosition + (5 - index) * new Vector3 (0.0f, -0.864f, 0.0f);
		}
		private void SetPosition (int index)
		{
			_currentIndex = index;
			_transform.localPosition = GetPositionForIndex (index);
		}

		public void MoveUp ()
		{
			if (!_isAnimating)
			{
				Move (+1);
			}
		}
		public void MoveDown ()
		{
			if (!_isAnimating)
			{
				Move (-1);
			}
		}
		public void SetSelected (bool selected)
		{
			_renderer.material = selected ? _selectedMaterial : _defaultMaterial;
		}

		private void Move (int deltaIndex)
		{
			// Clamped to 0..5, so a move past either end still starts a one-second tween to the
			// same spot and blocks input meanwhile.
			_currentIndex = Math.Min (Math.Max (0, _currentIndex + deltaIndex), 5);

			_isAnimating = true;
			_progress = 0;

			_fromPosition = _transform.localPosition;
			_toPosition = GetPositionForIndex (_currentIndex);
		}

		public void OnUpdate ()
		{
			if (_isAnimating)
			{
				_progress += Time.deltaTime / _animationDuration;
				_transform.localPosition = Vector3.Lerp (_fromPosition, _toPosition, SmoothInterpolate.interpolate(_progress));
				if (_progress >= 1.0f)
				{
					_isAnimating = false;
				}
			}
		}
	}
}
