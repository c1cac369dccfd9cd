/*
 * Supplies the map puzzle with the inspector's disk and slot lists; the puzzle itself handles
 * selection, placement and completion.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class MapPuzzleBehaviour : ChangeCameraPuzzleBehaviour
    {
        public List<MapPuzzleDiskSelectable> Disks;

        public List<MapPuzzleSlotSelectable> Slots;

        protected override IPuzzle GetPuzzle()
        {
            return new MapPuzzle(UniquePuzzleID, Disks, Slots);
        }
    }
}
