/*
 * Drives an Animator state from pull progress. While the pull is unfinished, each frame scrubs the
 * frozen state to a fraction of its length. Once the pull completes, the animator's speed is set
 * to 1 so the rest of the clip plays on its own. Awake builds the pullable and hashes the state
 * path before any frame uses them, and a loaded-completed state jumps straight to the clip's end.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AnimationPullableBehaviour : PullableBehaviour
    {
        [Header("Animation Settings")]
        [SerializeField]
        private Animator _animator;

        [SerializeField]
        private int _animatorLayer;

        [SerializeField]
        private string _animatorStateFullPath = "Base Layer.";

        [Header("Pull Settings")]
        [SerializeField]
        private float _pullReturnSpeed = 0.25f;

        [SerializeField]
        private float _incrementPerPull = 0.125f;

        /// <summary>
        /// Share of the clip covered by pulling; with 0.2, a pull at progress 0.5 shows the state
        /// at normalized time 0.1.
        /// </summary>
        [SerializeField]
        private float _animationPullFraction = 0.2f;

        private IPullable _pullable;
        private int _animatorStateFullPathHash;

        public override IPullable Pullable
        {
            get
            {
                return _pullable;
            }
        }

        private void Awake()
        {
            // Built in Awake rather than in a field initializer so the serialized return speed and
            // increment are the values passed in.
            _pullable = new InstantPullable(_pullReturnSpeed, _incrementPerPull, 1f);
            _animatorStateFullPathHash = Animator.StringToHash(_animatorStateFullPath);
            ResetAnimation();
        }

        protected override void Update()
        {
            base.Update();

            if (!_pullable.IsCompleted)
            {
                SetNormalizedTime(_pullable.PullProgress * _animationPullFraction);
            }
        }

        private void ResetAnimation()
        {
            // Speed 0 freezes the animator, so only SetNormalizedTime moves the pose until Play
            // runs.
            _animator.speed = 0;
            SetNormalizedTime(0);
        }

        private void Play()
        {
            _animator.speed = 1;
        }

        private void SetNormalizedTime(float time)
        {
            // Restarts the hashed state on the given layer at that normalized time, where 0 is its
            // start and 1 its end.
            _animator.Play(_animatorStateFullPathHash, _animatorLayer, time);
        }

        protected override void OnLoadedCompleted()
        {
            SetNormalizedTime(1);
        }

        protected override void HandlePullCompletedEvent(object sender, EventArgs e)
        {
            base.HandlePullCompletedEvent(sender, e);
            Play();
        }
    }
}
