/*
 * Puzzle behaviour that supplies an EmptyPuzzle under this object's unique puzzle ID.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class EmptyPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        protected override IPuzzle GetPuzzle()
        {
            return new EmptyPuzzle(UniquePuzzleID);
        }
    }
}
