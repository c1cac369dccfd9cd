/*
 * One piece of the second shrine puzzle. Its slot index decides both its Y rotation and whether it
 * is correct. SetIndex rotates the piece by (index - offset) * 360/7 degrees. For example, index 2
 * with offset 5 gives -3 * 51.43, about -154.3 degrees. The material follows a fixed priority:
 * locked first, then selected, then default. Awake caches the default material and hides the
 * renderer until the puzzle places the piece. PlayAudio plays the clip already assigned to the
 * audio source.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EdenShrine2PuzzlePart : MonoBehaviour
    {
        private const int NUMBER_OF_PARTS = 7;
        private const float ROTATION_PER_INDEX = 360f / NUMBER_OF_PARTS;

        [SerializeField, Header("Selection")]
        private AudioSource audioSource;
        [SerializeField]
        private Renderer _renderer;
        [SerializeField]
        private Material _selectedMaterial;
        [SerializeField]
        private Material _lockedMaterial;
        private Material _defaultMaterial;

        /// <summary>
        /// Ranges 0 to 6 match the seven slots.
        /// </summary>
        [SerializeField, Range(0, 6), Header("Positioning")]
        private int _partIndexOffset;
        [SerializeField, Range(0, 6)]
        private int _correctPartIndex;

        private bool _isSelected;
        private bool _isLocked;
        private int _currentPartIndex;

        public bool IsLocked { get { return _isLocked; } }
        public bool IsCorrect { get { return _correctPartIndex == _currentPartIndex; } }

        private void Awake()
        {
            _defaultMaterial = _renderer.material;
            SetPartPlaced(false);
        }

        public void SetSelected(bool selected)
        {
            _isSelected = selected;
            UpdateSelection();
        }

        public void SetLocked(bool locked)
        {
            _isLocked = locked;
            UpdateSelection();
        }

        private void UpdateSelection()
        {
            // Locked wins over selected, so a locked part keeps the locked material even while
            // selected.
            _renderer.material = _isLocked ? _lockedMaterial : (_isSelected ? _selectedMaterial : _defaultMaterial);
        }

        public void SetPartPlaced(bool placed)
        {
            _renderer.enabled = placed;
        }

        public void SetIndex(int index)
        {
            transform.localEulerAngles = new Vector3(0f, (index - _partIndexOffset) * ROTATION_PER_INDEX, 0f);
            _currentPartIndex = index;
        }

        public void PlayAudio()
        {
            audioSource.PlayOneShot(audioSource.clip);
        }
    }
}
