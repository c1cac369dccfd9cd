using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true when the character is on the ground and false when in the air.
    /// </summary>
    public class GroundedCondition : ICondition
    {
        /// <summary>
        /// Read each time Passes is called, so the result follows the controller frame by frame.
        /// </summary>
        private ICharacterMotionSystem _motionController;

        public GroundedCondition(ICharacterMotionSystem motionController)
        {
            if (motionController == null)
            {
                throw new ArgumentNullException("motionController");
            }

            _motionController = motionController;
        }

        /// <summary>
        /// False while the character is in the air.
        /// </summary>
        public bool Passes { get { return _motionController.IsGrounded; } }
    }
}
