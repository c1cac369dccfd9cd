/*
 * Moves one bridge section between evenly spaced positions along its local X axis. Each activation
 * advances to the next position, wrapping back to the first, and Update animates the slide over
 * one second. Linked sections advance once alongside it. Broken conditions freeze the section, and
 * selection swaps one material slot on each configured renderer.
 */
using UnityEngine;
using System;
using Dravotec;
using Object = UnityEngine.Object;

namespace Dravotec.AV_Origin {
	public class SlidingBridgePuzzleBridgeSection : MonoBehaviour {
		private const float _animationDuration = 1f;
	
		[SerializeField]
		[Header("Selection")]
		private SlidingBridgeSelectionSettings[] _selectionSettings;
	
		[SerializeField]
		[Header("Broken")]
		private Condition[] _brokenConditions;

		[SerializeField]
		[Range(0, 2)]
		private int _startLocation;
	
		[SerializeField]
		private bool _inverse;
	
		[SerializeField]
		private SlidingBridgePuzzleBridgeSection[] _linkedSections;

		/// <summary>
		/// Each position is 2 units along X from the previous one, negated when _inverse is set;
		/// for example, option 2 with _inverse gives _zeroPosition + (-4, 0, 0).
		/// </summary>
		private static readonly Vector3 _offsetPerTick = new Vector3(2f, 0f, 0f);
		private Vector3 _zeroPosition;
		private int _currentLocation;
		private Vector3 _fromLocation;
		private Vector3 _toLocation;
		private float _progress = 0f;
	
		[Header("settings")]
		[SerializeField]
		private int _numberOfOptions = 3;

		public bool IsMoving { get; private set; }

		public bool IsBroken {
			get {
				for (var i = 0; i < _brokenConditions.Length; i++) {
					if (_brokenConditions[i].Passes) {
						return true;
					}
				}
		
				return false;
			}
		}

		void Awake() {
			// The authored position counts as option 0, so the section is moved to its start
			// option only after that position is recorded.
			_zeroPosition = transform.localPosition;
			_currentLocation = _startLocation;
			transform.localPosition = GetPositionForOption(_currentLocation);
		
			for (var i = 0; i < _selectionSettings.Length; i++) {
				_selectionSettings[i].Initialize();
			}
		}

		private Vector3 GetPositionForOption(int option) {
			return _zeroPosition + (float) option * _offsetPerTick * (_inverse ? -1f : 1f);
		}

		public void SetSelected(bool selected) {
			for (var i = 0; i < _selectionSettings.Length; i++) {
				_selectionSettings[i].SetSelected(selected);
			}
		}
	
		public void ActivateBridge(bool activateLinkedBridges) {
			if (!IsBroken) {
				// With three options the cycle is 0, 1, 2, 0, so from 2 the section slides back 4
				// units to its first position.
				_currentLocation = (_currentLocation + 1) % _numberOfOptions;
				IsMoving = true;
				// Starting from the current position lets an activation made mid-slide continue
				// from wherever the section is.
				_fromLocation = transform.localPosition;
				_toLocation = GetPositionForOption(_currentLocation);
				_progress = 0f;
			
				if (activateLinkedBridges) {
					for (var i = 0; i < _linkedSections.Length; i++) {
						// Passing false stops linked sections from activating their own links, so
						// mutually linked sections cannot recurse.
						_linkedSections[i].ActivateBridge(false);
					}
				}
			}
		}

		void Update() {
			if (IsMoving) {
				// Progress may pass 1 on the last frame; the move ends once it reaches 1.
				_progress += Time.deltaTime / _animationDuration;
				transform.localPosition = Vector3.Lerp(_fromLocation, _toLocation, SmoothInterpolate.interpolate(_progress));

				if (_progress >= 1f) {
					IsMoving = false;
				}
			}
		}
	
		[Serializable]
		private class SlidingBridgeSelectionSettings {
			[SerializeField]
			private Renderer _renderer;
			[SerializeField]
			private Material _selectedMaterial;

			[SerializeField]
			private int _materialIndex;
	
			private Material _defaultMaterial;
	
			/// <summary>
			/// Must run before SetSelected, which Awake ensures, so the default material is known
			/// when deselecting.
			/// </summary>
			public void Initialize() {
				_defaultMaterial = _renderer.materials[_materialIndex];
			}
	
			public void SetSelected(bool selected) {
				// Renderer.materials returns a copy, so the changed array has to be assigned back.
				var materials = _renderer.materials;
				materials[_materialIndex] = selected ? _selectedMaterial : _defaultMaterial;
				_renderer.materials = materials;
			}
		}
	}
}
