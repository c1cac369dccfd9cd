/*
 * Writes _value to a float property of the referenced material on execution. Awake records the
 * material's current value and applies _defaultValue. OnDestroy writes the recorded value back, so
 * the material does not keep the changed value after this object is gone.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetMaterialPropertyFloatCommandBehaviour : CommandBehaviour
    {
        [SerializeField] Material _material;
        [SerializeField] string _propertyName;
        [SerializeField] float _value;

        [Header("Default")]
        [SerializeField] float _defaultValue;

        private float _oldValue;
        private int _propertyID;

        private void Awake()
        {
            _propertyID = Shader.PropertyToID(_propertyName);
            _oldValue = _material.GetFloat(_propertyID);
            SetValue(_defaultValue);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SetValue(_oldValue);
        }

        protected override void DoExecute()
        {
            SetValue(_value);
        }

        private void SetValue(float value)
        {
            _material.SetFloat(_propertyID, value);
        }
    }
}
