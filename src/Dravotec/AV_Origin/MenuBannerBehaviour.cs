/*
 * Moves the menu banner between a centered and a left position through its Animator. Triggers
 * animate the move, and Play jumps there at once.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class MenuBannerBehaviour : MonoBehaviour
    {
        private const string _centerStateName = "Base Layer.Centered";
        private const string _leftStateName = "Base Layer.MenuLeft";

        private const string _centerTriggerName = "TransitionCenter";
        private const string _leftTriggerName = "TransitionLeft";

        [SerializeField]
        private Animator _bannerAnimator;

        private void Awake()
        {
        }

        public void TransitionToCenter()
        {
            // Resetting the opposite trigger stops a queued move to the left from running after
            // this move to center.
            _bannerAnimator.ResetTrigger(_leftTriggerName);
            _bannerAnimator.SetTrigger(_centerTriggerName);
        }

        public void TransitionToLeft()
        {
            _bannerAnimator.ResetTrigger(_centerTriggerName);
            _bannerAnimator.SetTrigger(_leftTriggerName);
        }

        public void SetCenter()
        {
            // Instant jump with no transition, using the full layer-qualified state name.
            _bannerAnimator.Play(_centerStateName);
        }

        public void SetLeft()
        {
            _bannerAnimator.Play(_leftStateName);
        }
    }
}
