/*
 * Contract MapPuzzle uses for a disk: highlighting, moving to a slot and back, the deployed flag
 * and the slot index it belongs in.
 */
using UnityEngine;

public abstract class MapPuzzleDiskSelectable : MonoBehaviour
{
	public abstract void SetSelected();
	public abstract void SelectedUpdate();
	public abstract void UnsetSelected();
	public abstract void Place(float x, float y, float z);
	public abstract void Return();
	public abstract bool Deployed { get; set; }
	public abstract bool IsPlaced { get; }
	public abstract int CorrectAns { get; }
}
