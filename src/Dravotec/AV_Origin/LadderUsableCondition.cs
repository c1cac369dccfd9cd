using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Checks conditions to determine whether a ladder may be used by the provided character behaviour.
    /// </summary>
    public class LadderUsableCondition : ICondition
    {
        private LadderController _ladderController;
        private CharacterMotionSystemBehaviour _character;

        /// <summary>
        /// The character is passed to the ladder, so the same ladder can pass for one character and
        /// fail for another.
        /// </summary>
        public LadderUsableCondition(LadderController ladderController, CharacterMotionSystemBehaviour character)
        {
            if (ladderController == null)
            {
                throw new ArgumentNullException("ladderController");
            }
            if (character == null)
            {
                throw new ArgumentNullException("character");
            }

            _ladderController = ladderController;
            _character = character;
        }

        /// <summary>
        /// All mounting rules live in the ladder controller; this only asks it each time.
        /// </summary>
        public bool Passes { get { return _ladderController.CanMount(_character); } }
    }
}
