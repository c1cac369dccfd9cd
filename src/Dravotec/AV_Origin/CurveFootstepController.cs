/*
 * Detects footsteps from the animator float parameters "LeftFoot" and "RightFoot", checked once
 * per foot in each LateUpdate. A footstep is raised through the base class only when a value rises
 * from below 0.9 to 0.9 or above.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(Animator))]
    public class CurveFootstepController : FootstepController
    {
        private const float _downThreshold = 0.9f;

        private Animator _animator;

        /// <summary>
        /// Starting in the down state means a curve already at or above 0.9 on the first frame does
        /// not count as a step.
        /// </summary>
        private bool _wasLeftDown = true;
        private bool _wasRightDown = true;

        protected override void Awake()
        {
            base.Awake();

            _animator = GetComponent<Animator>();
        }

        private void LateUpdate()
        {
            CheckFootstep(Foot.Left, "LeftFoot", ref _wasLeftDown);
            CheckFootstep(Foot.Right, "RightFoot", ref _wasRightDown);
        }

        private void CheckFootstep(Foot foot, string curveName, ref bool wasDown)
        {
            float value = _animator.GetFloat(curveName);
            // The state changes only when it disagrees with the value. If the foot was down and
            // the value is 0.5, it becomes up with no event. If it was up and the value is 0.95,
            // it becomes down and raises one footstep.
            if (wasDown == (value < _downThreshold))
            {
                wasDown = value >= _downThreshold;
                if (wasDown)
                {
                    OnFootstep(foot);
                }
            }
        }
    }
}
