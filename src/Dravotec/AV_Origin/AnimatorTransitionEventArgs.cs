using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Animator transition event arguments.
    /// </summary>
    public class AnimatorTransitionEventArgs : AnimatorEventArgs
    {
        public AnimatorTransitionEventArgs(Animator animator, AnimatorTransitionInfo transitionInfo, AnimatorStateInfo fromStateInfo, AnimatorStateInfo toStateInfo) : base(animator)
        {
            TransitionInfo = transitionInfo;
            // For an exit event, From is the state before the transition and To is the one
            // reached. For an enter event, both come from the same frame.
            FromStateInfo = fromStateInfo;
            ToStateInfo = toStateInfo;
        }

        /// <summary>
        /// Gets the transition info.
        /// </summary>
        /// <value>The transition info.</value>
        public AnimatorTransitionInfo TransitionInfo { get; private set; }

        /// <summary>
        /// Gets the state info we are transitioning from.
        /// </summary>
        /// <value>The state info we are transitioning from.</value>
        public AnimatorStateInfo FromStateInfo { get; private set; }

        /// <summary>
        /// Gets the state infow we transitioned to.
        /// </summary>
        /// <value>The state infow we transitioned to.</value>
        public AnimatorStateInfo ToStateInfo { get; private set; }
    }
}
