/*
 * Command behaviour that raises a float shader property by a fixed step, easing it toward the new
 * value over a set time and keeping it within a minimum and maximum. Awake caches the mesh's
 * material and can reset the property to the minimum; each execution reads the current value, sets
 * a target one step higher and restarts the clock; Update moves the value each frame until the
 * time elapses.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class MaterialBlendFloatCommandBehaviour : CommandBehaviour
    {
        #region Serialized Fields

        [SerializeField]
        private float _blendTime = 3.0f;

        [SerializeField]
        private float _propertyValueStep = 1.0f;

        [SerializeField]
        private string _propertyName;

        [SerializeField]
        private float _minBlendValue;

        [SerializeField]
        private float _maxBlendValue = 3.0f;

        [SerializeField]
        private MeshRenderer _mesh;

        [SerializeField]
        private bool _resetOnAwake;

        #endregion

        #region Private Data Members

        private Material _material;
        private bool _isBlending;
        private float _propertyValue;
        private float _targetBlendValue;
        private float _elapsedTime;

        #endregion

        #region Unity Engine Callbacks

        private void Awake()
        {
            // The material is cached once, so every blend works on this same instance.
            _material = _mesh.material;
            if (_resetOnAwake)
            {
                _material.SetFloat(_propertyName, _minBlendValue);
            }
        }

        private void Update()
        {
            if (_isBlending)
            {
                _elapsedTime += Time.deltaTime;
                // Progress is elapsed over blend time, so with 3 seconds it reaches 1 after 3
                // seconds.
                float progress = _elapsedTime / _blendTime;
                // Lerping from the value reached last frame eases the change: with start 0, step
                // 1, blend time 3 and 1-second frames, values go 0.333, 0.778, then 1.
                _propertyValue = Mathf.Clamp(Mathf.Lerp(_propertyValue, _targetBlendValue, progress), _minBlendValue,
                    _maxBlendValue);
                _material.SetFloat(_propertyName, _propertyValue);

                // At progress 1 the lerp returns the target clamped to the range, so the blend
                // ends exactly there.
                if (progress >= 1.0f)
                {
                    _isBlending = false;
                }
            }
        }

        #endregion

        #region Utilities

        protected override void DoExecute()
        {
            // The start value is read from the material at each execution, so repeated executions
            // stack one step each until the maximum clamps them.
            _propertyValue = _material.GetFloat(_propertyName);
            _isBlending = true;
            _targetBlendValue = _propertyValue + _propertyValueStep;
            _elapsedTime = 0.0f;
        }

        #endregion
    }
}
