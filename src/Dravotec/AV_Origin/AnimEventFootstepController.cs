using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Footsteps raised by animation events, debounced per foot.
    /// </summary>
    public class AnimEventFootstepController : FootstepController
    {
        // Minimum time between two footsteps to let the animation play.
        private const float _minDelayForSameFoot = 0.5f;

        private Foot _lastFootDown;
        private float _leftFootTime = -1;
        private float _rightFootTime = -1;

        /// <summary>
        /// Callback for when the left foot lands on the ground. This uses an animation event.
        /// </summary>
        private void OnLeftFootDown()
        {
            // The check only applies when the same foot repeats. Alternating feet always pass, and
            // a first step passes because the stored time starts at -1.
            if (_lastFootDown == Foot.Left && (Time.timeSinceLevelLoad - _leftFootTime <= _minDelayForSameFoot))
            {
                return;
            }

            // Triggered by an animation event.

            SetLeftDown();
            OnFootstep(FootstepController.Foot.Left);
        }

        /// <summary>
        /// Callback for when the right foot lands on the ground. This uses an animation event.
        /// </summary>
        private void OnRightFootDown()
        {
            if (_lastFootDown == Foot.Right && (Time.timeSinceLevelLoad - _rightFootTime <= _minDelayForSameFoot))
            {
                return;
            }

            // Triggered by an animation event.
            SetRightDown();
            OnFootstep(FootstepController.Foot.Right);
        }

        /// <summary>
        /// Called by the animation event for when the left foot goes down. This has the name of the surface.
        /// </summary>
        /// <param name="surface">The surface name of the surface that has been stepped on.</param>
        private void OnLeftFootDownSurface(string surface)
        {
            SetLeftDown();
            OnFootstep(FootstepController.Foot.Left, surface);
        }

        /// <summary>
        /// Called by the animation event for when the right foot goes down. This has the name of the surface.
        /// </summary>
        /// <param name="surface">The surface name of the surface that has been stepped on.</param>
        private void OnRightFootDownSurface(string surface)
        {
            SetRightDown();
            OnFootstep(FootstepController.Foot.Right, surface);
        }

        /// <summary>
        /// Sets the left foot on the ground.
        /// </summary>
        private void SetLeftDown()
        {
            _leftFootTime = Time.timeSinceLevelLoad;
            _lastFootDown = Foot.Left;
        }

        /// <summary>
        /// Sets the right foot on the ground.
        /// </summary>
        private void SetRightDown()
        {
            _rightFootTime = Time.timeSinceLevelLoad;
            _lastFootDown = Foot.Right;
        }
    }
}
