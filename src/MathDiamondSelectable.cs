/*
 * Contract MathPuzzle uses for a grid cell: selection, per-frame input while selected, and the
 * confirmed and expected states.
 */
using UnityEngine;

public abstract class MathDiamondSelectable : MonoBehaviour 
{
	public abstract void SelectedUpdate();
	public abstract void SetSelected();
	public abstract void UnsetSelected();
	public abstract bool IsConfirmed { get; }
	public abstract bool AnswerIsDiamond { get; }
}
