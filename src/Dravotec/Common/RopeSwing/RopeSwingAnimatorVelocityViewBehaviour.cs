/*
 * Each frame writes the rope-swing avatar's velocity into two animator float parameters, expressed
 * in the animator's local frame and divided by a normalization factor. While no tether point is
 * attached, both parameters are set to zero.
 */
using UnityEngine;

namespace Dravotec.Common.RopeSwing {
    public class RopeSwingAnimatorVelocityViewBehaviour : MonoBehaviour {
        [Header("Components")]
        [SerializeField]
        private RopeSwingBehaviour _ropeSwingBehaviour;
        [SerializeField]
        private Animator _animator;

        [Header("Settings")]
        [SerializeField]
        private string _animatorVelocityXParameterName = "RopeSwingVelocity X";
        [SerializeField]
        private string _animatorVelocityYParameterName = "RopeSwingVelocity Y";
        [SerializeField]
        private float _speedNormalizationFactor = 5;

        private void Awake() {
        }

        private void Update() {
            float velocityX = 0;
            float velocityY = 0;

            if (_ropeSwingBehaviour.RopeSwingController.IsAttachedToTetherPoint) {
                Vector3 ropeSwingAvatarVelocity = _ropeSwingBehaviour.RopeSwingController.Avatar.Velocity;
                // InverseTransformDirection only rotates the world velocity into the animator's
                // frame; position and scale have no effect. Local x and z are then negated. For
                // example, an unrotated animator with world velocity (0, 0, 5) and the default
                // factor 5 gets a Y parameter of -5 / 5 = -1.
                Vector3 localVelocity = _animator.transform.InverseTransformDirection(ropeSwingAvatarVelocity);

                velocityX = -localVelocity.x;
                velocityY = -localVelocity.z;
            }

            _animator.SetFloat(_animatorVelocityXParameterName, velocityX / _speedNormalizationFactor);
            _animator.SetFloat(_animatorVelocityYParameterName, velocityY / _speedNormalizationFactor);
        }
    }
}
