/*
 * Builds the math puzzle from the inspector's list of diamond slots, which the puzzle treats as a
 * four-column grid.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class MathPuzzlebehaviour : ChangeCameraPuzzleBehaviour
    {
        public List<MathDiamondSelectable> Slots;

        protected override IPuzzle GetPuzzle()
        {
            return new MathPuzzle(UniquePuzzleID, Slots);
        }

    }
}
