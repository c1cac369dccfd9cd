/*
 * Drives the menu background's Animator. Triggers give animated fades, and Play calls jump
 * straight to the visible or hidden state.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class MenuBackgroundBehaviour : MonoBehaviour
    {
        private const string _visibleStateName = "Base Layer.Visible";
        private const string _hiddenStateName = "Base Layer.Hidden";

        private const string _fadeInTriggerName = "FadeIn";
        private const string _fadeOutTriggerName = "FadeOut";
        private const string _fadeOutSlowTriggerName = "FadeOutSlow";

        [SerializeField]
        private Animator _animator;

        private void Awake()
        {
        }

        public void TransitionToVisible()
        {
            // Pending fade-out triggers are cleared first, so one set earlier but not yet consumed
            // cannot fire after this fade in.
            _animator.ResetTrigger(_fadeOutTriggerName);
            _animator.ResetTrigger(_fadeOutSlowTriggerName);
            _animator.SetTrigger(_fadeInTriggerName);
        }

        public void TransitionToHidden()
        {
            // Clears a pending fade in so it cannot undo this fade out.
            _animator.ResetTrigger(_fadeInTriggerName);
            _animator.SetTrigger(_fadeOutTriggerName);
        }

        public void TransitionToHiddenSlow()
        {
            _animator.ResetTrigger(_fadeInTriggerName);
            _animator.SetTrigger(_fadeOutSlowTriggerName);
        }

        public void SetVisible()
        {
            // Play jumps straight to the state by its full layer path, skipping transitions.
            _animator.Play(_visibleStateName);
        }

        public void SetHidden()
        {
            _animator.Play(_hiddenStateName);
        }
    }
}
