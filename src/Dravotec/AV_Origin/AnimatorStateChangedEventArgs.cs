using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Animator state change event arguments.
    /// </summary>
    public class AnimatorStateChangedEventArgs : AnimatorEventArgs
    {
        public AnimatorStateChangedEventArgs(Animator animator, AnimatorStateInfo previousStateInfo, AnimatorStateInfo currentStateInfo) : base(animator)
        {
            // AnimatorStateInfo is a struct copied by value, so the args keep this snapshot after
            // the animator moves on.
            PreviousStateInfo = previousStateInfo;
            CurrentStateInfo = currentStateInfo;
        }

        /// <summary>
        /// Gets the previous state info.
        /// </summary>
        /// <value>The previous state info.</value>
        public AnimatorStateInfo PreviousStateInfo { get; private set; }

        /// <summary>
        /// Gets the current state info.
        /// </summary>
        /// <value>The current state info.</value>
        public AnimatorStateInfo CurrentStateInfo { get; private set; }
    }
}
