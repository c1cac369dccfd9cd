/*
 * Builds a DiamondDiskPuzzle from the inspector-assigned disk list, passing the same list
 * reference, so its order defines the puzzle's navigation order.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Dravotec.AV_Origin
{
public class DiamondDiskPuzzleBehaviour : ChangeCameraPuzzleBehaviour
{
    public List<DiamondDiskSelectable> Disks;
    protected override IPuzzle GetPuzzle()
    {
        return new DiamondDiskPuzzle(UniquePuzzleID, this.Disks);
    }
}
}
