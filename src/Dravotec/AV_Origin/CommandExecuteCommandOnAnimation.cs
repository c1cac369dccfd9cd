using System;
using UnityEngine;

namespace Dravotec.AV_Origin {
    /// <summary>
    /// Waits for the animation specified by animationStateName, and then 
    /// executes the given followup command. 
    /// </summary>
    public class CommandExecuteCommandOnAnimation : ILatentCommand {
        /// <summary>
        /// Waits until a state has been entered, then starts the follow-up command and forwards its
        /// completion.
        /// </summary>
        private bool _hasEnteredAnimation;
        private bool _isExecutingFollowup;
        private readonly Animator _animator;
        private readonly int _animationStateHash;
        private readonly int _animationLayer;
        private readonly float _animationProgressFraction;
        private readonly ILatentCommand _followupCommand;
        private readonly bool _fireInTransition;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="animator">
        /// The animator to monitor for animations.
        /// </param>
        /// <param name="animationLayer">
        /// Layer in the animator to monitor.
        /// </param>
        /// <param name="animationStateName">
        /// Name of the state in the animator to look for.
        /// </param>
        /// <param name="followupCommand">
        /// Command to execute once the animationStateName has been entered and exited again.
        /// </param>
        /// <param name="animationProgressFraction">
        /// If set to 0, the followup will execute once the animation exits. If above 0, the animation will have fired the followup when the animation plays 
        /// up to that fraction, regardless of whether it has ended or not.
        /// </param>
        /// <param name="fireInTransition">
        /// Normally, this command will wait until an animation is active before firing the followup. Therefore, if it is the same animation that is sent to this command,
        /// the followup command will fire instantly. If fireInTransition is true, the transation to the new animation firest the followup event instead.
        /// </param>
        public CommandExecuteCommandOnAnimation(Animator animator, int animationLayer, string animationStateName, ILatentCommand followupCommand, float animationProgressFraction = 0, bool fireInTransition = false) {
            if(animator == null) {
                throw new ArgumentNullException("animator");
            }

            if(String.IsNullOrEmpty(animationStateName)) {
                throw new ArgumentNullException("animationStateName");
            }

            if(followupCommand == null) {
                throw new ArgumentNullException("followupCommand");
            }

            _animator = animator;
            _animationLayer = animationLayer;
            // Comparison uses the full path hash, so the name must include the layer and state
            // path.
            _animationStateHash = Animator.StringToHash(animationStateName);
            _followupCommand = followupCommand;
            _animationProgressFraction = animationProgressFraction;
            _fireInTransition = fireInTransition;
        }

        public event ContextEventHandler<ILatentCommand> doneEvent;

        public bool IsExecuting { get; private set;}

        public void Execute() {
            IsExecuting = true;
            _hasEnteredAnimation = false;
        }
        
        public void Update() {
            if(IsExecuting) {
                AnimatorStateInfo currentAnimation = _animator.GetCurrentAnimatorStateInfo(_animationLayer);
                AnimatorStateInfo nextAnimation = _animator.GetNextAnimatorStateInfo(_animationLayer);

                // With fire-in-transition on, a transition into the state counts as entering it.
                if(currentAnimation.fullPathHash == _animationStateHash 
                    || (_fireInTransition && nextAnimation.fullPathHash == _animationStateHash && _animator.IsInTransition(_animationLayer))) {
                    
                    _hasEnteredAnimation = true;
                }

                if(_hasEnteredAnimation) {

                    // The follow-up fires when the state exits or the looped normalized time
                    // passes the fraction. With a fraction of 0, it fires almost immediately after
                    // entry.
                    if(currentAnimation.fullPathHash != _animationStateHash 
                        || (currentAnimation.normalizedTime % 1f) > _animationProgressFraction) {
                    
                        // IsExecuting turns false while the follow-up still runs; done is raised
                        // only when the follow-up finishes.
                        IsExecuting = false;
                        _isExecutingFollowup = true;
                        _followupCommand.doneEvent += HandleFollowupCommandDoneEvent;
                        _followupCommand.Execute();

                    }
                } 
            }  
            else if(_isExecutingFollowup) {    
                // Once started, the follow-up is updated here because this command's own flag is
                // already cleared.
                _followupCommand.Update();
            }
        }

        public void Stop() {
            if(_isExecutingFollowup) {
                // Unsubscribing before stopping keeps the follow-up's done event from raising this
                // command's done twice.
                _followupCommand.doneEvent -= HandleFollowupCommandDoneEvent;
                _followupCommand.Stop();
            }

            IsExecuting = false;
            _isExecutingFollowup = false;
            EventHelper.RaiseEvent(this,doneEvent);
        }

        private void HandleFollowupCommandDoneEvent(ILatentCommand command) {
            command.doneEvent -= HandleFollowupCommandDoneEvent;
            _isExecutingFollowup = false;
            EventHelper.RaiseEvent(this, doneEvent);
        }
        
    }
}
