using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Animator layer wrapper manages a single layer of an animator.
    /// </summary>
    public class AnimatorLayerWrapper
    {
        // **************
        // * PRIVATE DATA

        private readonly Animator _animator;

        private readonly int _layer;

        private int _infoFrame = -1;

        private AnimatorStateInfo _oldAnimatorStateInfo;

        private AnimatorTransitionInfo _oldTransitionInfo;

        private bool _oldInTransition;

        private AnimatorStateInfo _currentStateInfo;

        private AnimatorStateInfo _nextStateInfo;

        private AnimatorTransitionInfo _currentTransitionInfo;

        private bool _isInTransition;

        // ***
        // * EVENTS 

        /// <summary>
        /// Occurs when on animator state changed event.
        /// </summary>
        public event EventHandler<AnimatorStateChangedEventArgs> OnAnimatorStateChangedEvent;

        /// <summary>
        /// Occurs when on animator entered transition event.
        /// </summary>
        public event EventHandler<AnimatorTransitionEventArgs> OnAnimatorEnteredTransitionEvent;

        /// <summary>
        /// Occurs when on animator exited transition event.
        /// </summary>
        public event EventHandler<AnimatorTransitionEventArgs> OnAnimatorExitedTransitionEvent;

        /// <summary>
        /// Initializes a new instance of the <see cref="Dravotec.AV_Origin.AnimatorLayerWrapper"/> class.
        /// </summary>
        /// <param name="animator">Animator.</param>
        /// <param name="layer">Layer.</param>
        public AnimatorLayerWrapper(Animator animator, int layer)
        {
            if (animator == null)
            {
                throw new ArgumentNullException("animator");
            }

            _animator = animator;
            _layer = layer;

            // Takes a baseline at construction, so the first OnLateUpdate reports a change only if
            // the state moved since then.
            _oldAnimatorStateInfo = CurrentStateInfo;
            _oldTransitionInfo = CurrentTransitionInfo;
        }

        /// <summary>
        /// Gets the current state info.
        /// </summary>
        /// <value>The state info.</value>
        public AnimatorStateInfo CurrentStateInfo
        {
            get
            {
                CacheStateInfo();
                return _currentStateInfo;
            }
        }

        /// <summary>
        /// Gets the next state info.
        /// </summary>
        /// <value>The next state info.</value>
        public AnimatorStateInfo NextStateInfo
        {
            get
            {
                CacheStateInfo();
                return _nextStateInfo;
            }
        }

        /// <summary>
        /// Gets the current transition info.
        /// </summary>
        /// <value>The transition info.</value>
        public AnimatorTransitionInfo CurrentTransitionInfo
        {
            get
            {
                CacheStateInfo();
                return _currentTransitionInfo;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is in transition.
        /// </summary>
        /// <value><c>true</c> if this instance is in transition; otherwise, <c>false</c>.</value>
        public bool IsInTransition
        {
            get
            {
                // Returns the stored flag without refreshing it, so read one of the info
                // properties first in the same frame.
                return _isInTransition;
            }
        }

        /// <summary>
        /// Caches state info from the animator.
        /// </summary>
        private void CacheStateInfo()
        {
            if (_infoFrame == Time.frameCount)
            {
                return;
            }

            // The layer index must exist on the animator.
            _currentStateInfo = _animator.GetCurrentAnimatorStateInfo(_layer);
            _nextStateInfo = _animator.GetNextAnimatorStateInfo(_layer);
            _currentTransitionInfo = _animator.GetAnimatorTransitionInfo(_layer);
            _isInTransition = _animator.IsInTransition(_layer);
        }

        /// <summary>
        /// Call every frame.  Should be called in LateUpdate.
        /// </summary>
        public void OnLateUpdate()
        {
            // get new cache data
            AnimatorStateInfo currentStateInfo = CurrentStateInfo;
            // All four values are read before any event is raised, so handlers cannot change what
            // this frame compares.
            AnimatorStateInfo nextStateInfo = NextStateInfo;
            AnimatorTransitionInfo currentTransitionInfo = CurrentTransitionInfo;
            bool newInTransition = IsInTransition;

            // check if entering new animation state
            if (currentStateInfo.fullPathHash != _oldAnimatorStateInfo.fullPathHash)
            {
                // The previous info comes from the last call, not the last frame, so a skipped
                // call folds several changes into one event.
                EventHelper.RaiseEvent(this, OnAnimatorStateChangedEvent, new AnimatorStateChangedEventArgs(_animator, _oldAnimatorStateInfo, currentStateInfo));
            }

            // check transition events
            if (newInTransition && !_oldInTransition)
            {
                // entering from state
                EventHelper.RaiseEvent(this, OnAnimatorEnteredTransitionEvent, new AnimatorTransitionEventArgs(_animator, currentTransitionInfo, currentStateInfo, nextStateInfo));
            }
            else if (!newInTransition && _oldInTransition)
            {
                // exiting to state
                EventHelper.RaiseEvent(this, OnAnimatorExitedTransitionEvent, new AnimatorTransitionEventArgs(_animator, _oldTransitionInfo, _oldAnimatorStateInfo, currentStateInfo));
            }
            else if (newInTransition && _oldInTransition && currentTransitionInfo.fullPathHash != _oldTransitionInfo.fullPathHash)
            {
                // exiting to state
                EventHelper.RaiseEvent(this, OnAnimatorExitedTransitionEvent, new AnimatorTransitionEventArgs(_animator, _oldTransitionInfo, _oldAnimatorStateInfo, currentStateInfo));

                // entering from state
                EventHelper.RaiseEvent(this, OnAnimatorEnteredTransitionEvent, new AnimatorTransitionEventArgs(_animator, currentTransitionInfo, currentStateInfo, nextStateInfo));
            }

            // cache new old data
            _oldAnimatorStateInfo = currentStateInfo;
            // Stored last so the next call compares against this frame's values.
            _oldTransitionInfo = currentTransitionInfo;
            _oldInTransition = newInTransition;
        }
    }
}
