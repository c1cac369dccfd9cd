/*
 * A rotatable puzzle disk that steps through a list of light settings and reports each new value
 * through OnDiskValueChangedEvent. Rotate advances the selected index, starts an animated turn
 * when rotation is enabled, and passes the turn on to every connected disk. Update drives that
 * animation and raises the event once it ends, while disks that do not rotate raise it at once.
 * SetSelected swaps one material slot on the selection renderers to show a highlight.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
	public class FamilyTreePuzzleDisk : MonoBehaviour
	{
		/// <summary>
		/// Raised from Awake, from Rotate when _rotate is off, and from Update when an animated
		/// turn finishes; the light behaviour rebuilds its beam on it.
		/// </summary>
		public event ContextEventHandler<FamilyTreePuzzleDisk> OnDiskValueChangedEvent;

		/// <summary>
		/// Different setting of the disk.
		/// </summary>
		public enum LightColorModifier
		{
			None = 0,
			/// <summary>
			/// Red disk adds red to blend color.
			/// </summary>
			Red = 1,
			/// <summary>
			/// Blue disk adds blue to blend color.
			/// </summary>
			Blue = 2,
			/// <summary>
			/// Yellow disk adds yellow to blend color. 
			/// </summary>
			Yellow = 3
		}

		[System.Serializable]
		public class LightSetting
		{
			public LightColorModifier colorModifier;
			/// <summary>
			/// Target modifier normally only used in last disk of the puzzle to tell what light mesh to turn on.
			/// </summary>
			public Transform targetModifier;
		}

		/// <summary>
		/// Returns the setting for the current index; _selectedIndex has to stay within
		/// _lightModifierSettings, and Rotate keeps it there by wrapping.
		/// </summary>
		public LightSetting SelectedLightSetting {
			get { return _lightModifierSettings[_selectedIndex]; }
		}

		[SerializeField] [Header("Selection")] private Renderer[] _selectionRenderers;
		[SerializeField] private int _materialIndex;
		[SerializeField] private Material _selectedMaterial;
		/// <summary>
		/// Captured in Awake from the first selection renderer, and put back into slot
		/// _materialIndex when the disk is deselected.
		/// </summary>
		private Material _defaultMaterial;

		[SerializeField] [Header("Rotation")] private bool _rotate;
		[SerializeField] private bool _inverseRotationDirection;
		[SerializeField] private Transform _transformToRotate;
		[SerializeField] private Vector3 _rotationOffset;
		[SerializeField] private LightSetting[] _lightModifierSettings;
		[SerializeField] private int _selectedIndex;
		[SerializeField] private FamilyTreePuzzleDisk[] _connectedDisksToRotation;

		/// <summary>
		/// Seconds elapsed in the current turn; it advances by frame time, so a turn takes about
		/// one second.
		/// </summary>
		private float _rotationProgress;
		private Quaternion _fromRotation;
		private Quaternion _toRotation;

		private void Awake()
		{
			_defaultMaterial = _selectionRenderers[0].material;

			if (_rotate)
				_transformToRotate.localRotation = GetRotationForIndex(_selectedIndex);

            EventHelper.RaiseEvent(this, OnDiskValueChangedEvent);
        }

		public void SetSelected(bool selected)
		{
			for (var i = 0; i < _selectionRenderers.Length; i++)
			{
				SetSelected(selected, _selectionRenderers[i]);
			}
		}

		private void SetSelected(bool selected, Renderer renderer)
		{
			var mats = renderer.materials;
			// Renderer.materials hands back a copy of the array, so the edited array has to be
			// assigned back for the change to show.
			mats[_materialIndex] = selected ? _selectedMaterial : _defaultMaterial;
			renderer.materials = mats;
		}

		/// <summary>
		/// True from Rotate until Update finishes the turn; the value event is held back while it
		/// is set.
		/// </summary>
		public bool IsRotating {
			get;
			private set;
		}

		public void Rotate()
		{
			// Wraps to zero after the last setting: with three settings the index runs 0, 1, 2, 0.
			_selectedIndex = (_selectedIndex + 1) % _lightModifierSettings.Length;

			if (_rotate)
			{
				_fromRotation = _transformToRotate.localRotation;
				_toRotation = GetRotationForIndex(_selectedIndex);
				IsRotating = true;
				_rotationProgress = 0f;
			}

            // Each connected disk also advances one step, so one input turns several disks
            // together.
            for (var i = 0; i < _connectedDisksToRotation.Length; i++)
			{
				_connectedDisksToRotation[i].Rotate();
			}

			if (!_rotate)
                EventHelper.RaiseEvent(this, OnDiskValueChangedEvent);
		}

		private void Update()
		{
			if (IsRotating)
			{
				_rotationProgress += Time.deltaTime;
				_transformToRotate.localRotation = Quaternion.Slerp(_fromRotation, _toRotation, SmoothInterpolate.interpolate(_rotationProgress));
				// The turn ends on the first frame where progress reaches 1, and only then are
				// listeners told of the new value.
				if (_rotationProgress >= 1f)
				{
					IsRotating = false;
                    EventHelper.RaiseEvent(this, OnDiskValueChangedEvent);
                }
			}
		}

		private Quaternion GetRotationForIndex(int index)
		{
			// The X angle is one even step per setting times the selected index, negated when the
			// direction is inverted, plus the offset: four settings at index 3 give 270 degrees,
			// or -270 when inverted.
			return Quaternion.Euler(new Vector3(_selectedIndex * (_inverseRotationDirection ? -1 : 1) * (360f / _lightModifierSettings.Length), 0f, 0f) + _rotationOffset);
		}

		private void OnDrawGizmos()
		{
			// Editor marker: a small sphere at each setting's target, to help place the light
			// meshes.
			for (int i = 0; i < _lightModifierSettings.Length; i++)
			{
				if (_lightModifierSettings[i].targetModifier != null)
					Gizmos.DrawSphere(_lightModifierSettings[i].targetModifier.position, 0.02f);
			}
		}
	}
}
