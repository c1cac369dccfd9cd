using System;

namespace Dravotec.AV_Origin
{
    /*
     * Implements an `ICondition` based on the value of `puzzle.IsCompleted`
     */

    /// <summary>
    /// Returns true if the specified puzzle is completed.
    /// </summary>
    public class PuzzleCompletedCondition : ICondition
    {
        /// <summary>
        /// Any IPuzzle implementation works; the flag is read live.
        /// </summary>
        private IPuzzle _puzzle;

        public PuzzleCompletedCondition(IPuzzle puzzle)
        {
            if (puzzle == null)
            {
                throw new ArgumentNullException("puzzle");
            }

            _puzzle = puzzle;
        }

        public bool Passes { get { return _puzzle.IsCompleted; } }
    }
}
