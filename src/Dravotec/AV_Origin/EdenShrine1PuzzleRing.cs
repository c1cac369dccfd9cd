/*
 * One ring of the first shrine puzzle. The ring turns about its local Y axis in seven equal steps
 * of 360/7, about 51.43 degrees each. Awake caches the renderer's default materials and snaps the
 * ring to its start step. Rotate advances the logical step at once and then animates for two
 * seconds from the current orientation to the new step. IsCorrect compares only the logical step,
 * so it can be true while IsRotating is still true. Selection swaps the whole material array.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EdenShrine1PuzzleRing : MonoBehaviour
    {
        private const float _rotationDuration = 2f;
        private const int _numSteps = 7;
        /// <summary>
        /// Step 3 maps to 3 * 51.43 = about 154.3 degrees.
        /// </summary>
        private const float _rotationPerStep = 360f / _numSteps;


        [SerializeField]
        private Renderer _renderer;
        [SerializeField]
        private Material[] _selectedMaterials;
        private Material[] _defaultMaterials;

        /// <summary>
        /// Both ranges are 0 to 6 so that inspector values stay within the seven steps.
        /// </summary>
        [SerializeField, Range(0, _numSteps-1)]
        private int _startPosition;
        [SerializeField, Range(0, _numSteps-1)]
        private int _correctRotation;
        [SerializeField]
        private bool _inverseRotation = false;

        private Transform _transform;
        private int _currentRotation;

        private float _progress;
        private Quaternion _fromRotation;
        private Quaternion _toRotation;

        public bool IsRotating { get; private set; }

        public bool IsCorrect { get { return _currentRotation == _correctRotation; } }

        private void Awake()
        {
            _defaultMaterials = _renderer.materials;
            _transform = GetComponent<Transform>();
            SetRotation(_startPosition);
        }

        private void Update()
        {
            if (IsRotating)
            {
                // Progress reaches 1 after two seconds of accumulated frame time, and that ends
                // the animation.
                _progress += Time.deltaTime / _rotationDuration;
                _transform.localRotation = Quaternion.Lerp(_fromRotation, _toRotation, SmoothInterpolate.interpolate(_progress));
                if (_progress >= 1f)
                {
                    IsRotating = false;
                }
            }
        }

        public void Rotate()
        {
            if (_inverseRotation)
            {
                // Adding _numSteps before the modulo keeps the result positive. Step 0 goes to (0
                // - 1 + 7) % 7 = 6.
                _currentRotation = (_currentRotation - 1 + _numSteps) % _numSteps;
            }
            else
            {
                _currentRotation = (_currentRotation + 1) % _numSteps;
            }

            IsRotating = true;
            _progress = 0f;
            // Starting from the current transform makes the next turn begin wherever the ring
            // actually is.
            _fromRotation = _transform.localRotation;
            _toRotation = GetRotationForStep(_currentRotation);
        }

        private void SetRotation(int step)
        {
            _currentRotation = step;
            _transform.localRotation = GetRotationForStep(step);
        }

        private Quaternion GetRotationForStep(int step)
        {
            return Quaternion.Euler(0f, step * _rotationPerStep, 0f);
        }

        public void SetSelected(bool selected)
        {
            _renderer.materials = selected ? _selectedMaterials : _defaultMaterials;
        }
    }
}
