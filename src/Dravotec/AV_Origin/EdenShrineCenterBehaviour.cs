/*
 * Condition that passes once the centre shrine finishes the motion started by ActivateShrine. Over
 * five seconds, the shrine moves its local Y from the value recorded in Awake to -0.4 and spins
 * one full turn about Y. Both use the same smoothed progress.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EdenShrineCenterBehaviour : Condition
    {
        private const float _finalY = -0.4f;
        private const float _finalYRotation = 360f;

        private bool _activated;
        private float _progress;

        private Transform _transform;
        private float _startY;

        public override bool Passes
        {
            get { return _progress >= 1f; }
        }

        private void Awake()
        {
            _transform = GetComponent<Transform>();
            _startY = _transform.localPosition.y;
        }

        private void Update()
        {
            if (_activated && _progress < 1f)
            {
                // Dividing by five makes progress reach 1 after five seconds of frame time.
                _progress += Time.deltaTime / 5f;
                // X and Z are set to 0 here, whatever they were before.
                _transform.localPosition = new Vector3(0f, Mathf.Lerp(_startY, _finalY, SmoothInterpolate.interpolate(_progress)), 0f);
                _transform.localEulerAngles = new Vector3(0f, Mathf.Lerp(0f, _finalYRotation, SmoothInterpolate.interpolate(_progress)), 0f);
            }
        }

        public void ActivateShrine()
        {
            _activated = true;
        }
    }
}
