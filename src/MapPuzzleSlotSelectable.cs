/*
 * Contract MapPuzzle uses for a slot: its placement position and the disk held there.
 */
using UnityEngine;

public abstract class MapPuzzleSlotSelectable : MonoBehaviour
{
	public abstract float X { get; }
	public abstract float Y { get; }
	public abstract float Z { get; }
	public abstract MapPuzzleDisk Stuffed { get; set; }
}
