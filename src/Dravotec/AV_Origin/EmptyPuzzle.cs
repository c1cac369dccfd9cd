/*
 * Puzzle with no logic of its own. Its SetCompleted override does nothing, so the base completion
 * code never runs.
 */
namespace Dravotec.AV_Origin
{
    public class EmptyPuzzle : Puzzle
    {
        public EmptyPuzzle(string puzzleID)
            : base(puzzleID)
        {
        }

        public override void SetCompleted()
        {
        }
    }
}
