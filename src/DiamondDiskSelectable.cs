/*
 * Contract the diamond disk puzzle uses to highlight a disk, pass input to it and read its
 * selected and correct diamond indices.
 */
using UnityEngine;

public abstract class DiamondDiskSelectable : MonoBehaviour {

    public abstract int SelectedDiamondID { get; }
    public abstract int CorrectAnswerID { get; }

    public abstract void SetSelected();
    public abstract void UnsetSelected();
    public abstract void SelectedUpdate();
    public abstract void SelectNextDiamond();
}
