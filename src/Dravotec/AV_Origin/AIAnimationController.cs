/*
 * Plays a one-off animator state on layer 0 and reports, through a callback, when that state has
 * finished. PlayCustomAnimation starts the state and records its hash and callback. LateUpdate
 * then polls the Animator each frame: it first waits until the state actually becomes current,
 * then fires the callback once the state ends, is left, or a transition begins.
 * StopCustomAnimation stops the polling without firing the callback.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AIAnimationController : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;

        /// <summary>
        /// True from PlayCustomAnimation until the finish is detected or StopCustomAnimation is
        /// called; LateUpdate does nothing while it is false.
        /// </summary>
        private bool _waitingForAnimationToFinish;
        /// <summary>
        /// Stays false until layer 0 reports the requested state as current, so a cross-fade that
        /// is still showing the previous state is not taken for a finished animation.
        /// </summary>
        private bool _animationStarted;

        private int _currentAnimationStateHash;
        private Action _animationFinishedAction;

        public event EventHandler<EventArgs> OnAnimationFinishedEvent;
        public Animator Animator
        {
            // Falls back to the Animator on this GameObject when none is assigned, and caches it
            // in the field.
            get
            {
                if (_animator == null)
                {
                    _animator = GetComponent<Animator>();
                }
                return _animator;
            }
        }

        protected virtual void LateUpdate()
        {
            if (_waitingForAnimationToFinish)
            {
                var animationState = Animator.GetCurrentAnimatorStateInfo(0);
                if (animationState.fullPathHash == _currentAnimationStateHash)
                {
                    _animationStarted = true;
                }

                if (_animationStarted)
                {
                    // Any of three conditions ends the wait: a transition on layer 0 has begun,
                    // the current state is no longer the requested one, or the state has reached
                    // the end of its first loop (normalized time 1, with a small tolerance).
                    if (Animator.IsInTransition(0) || animationState.fullPathHash != _currentAnimationStateHash ||
                        (animationState.fullPathHash == _currentAnimationStateHash &&
                         animationState.normalizedTime >= 0.99999f))
                    {
                        _waitingForAnimationToFinish = false;
                        if (_animationFinishedAction != null)
                        {
                            _animationFinishedAction();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// normalizedTime is the start offset within the state, e.g. 0.5 starts halfway through. A
        /// callback that is still pending is replaced, not called.
        /// </summary>
        public virtual void PlayCustomAnimation(int animationStateHash, float transitionTime, Action animationFinishedAction,
            float normalizedTime)
        {
            // A zero or negative transition time switches instantly; otherwise the state is
            // cross-faded in over transitionTime seconds.
            if (transitionTime <= 0.0f)
            {
                Animator.Play(animationStateHash, 0, normalizedTime);
            }
            else
            {
                Animator.CrossFade(animationStateHash, transitionTime, 0, normalizedTime);
            }
            _waitingForAnimationToFinish = true;
            _animationStarted = false;

            _currentAnimationStateHash = animationStateHash;
            _animationFinishedAction = animationFinishedAction;
        }

        public virtual void StopCustomAnimation()
        {
            _waitingForAnimationToFinish = false;
        }
    }
}
