/*
 * Condition that reads the crouch motion state's IsActive flag on each query, so the result
 * follows the state as it changes.
 */
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true while crouched.
    /// </summary>
    public class CrouchedCondition : ICondition
    {
        private CrouchCharacterMotionState _crouchMotionState;

        /// <summary>
        /// Rejects null up front so that Passes never dereferences null.
        /// </summary>
        public CrouchedCondition(CrouchCharacterMotionState crouchMotionState)
        {
            if (crouchMotionState == null)
            {
                throw new ArgumentNullException("crouchMotionState");
            }

            _crouchMotionState = crouchMotionState;
        }

        public bool Passes { get { return _crouchMotionState.IsActive; } }
    }
}
