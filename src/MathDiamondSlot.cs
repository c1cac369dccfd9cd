/*
 * A math puzzle cell that the player toggles between confirmed and unconfirmed with the interact
 * input while it is selected. It shows one of four materials for the combinations of selected and
 * confirmed.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MathDiamondSlot : MathDiamondSelectable 
{
	[FormerlySerializedAs("renderer")] public Renderer myRenderer;
	public Material StandardMat;
	public Material Highlightmat;
	public Material ConfirmedMat;
	public Material ConfirmedHighlightMat;
	public bool answerisDiamond;
	public bool isConfirmed;

	public override bool AnswerIsDiamond
    {
		get 
		{ 
			return answerisDiamond; 
		}
	}

	public override bool IsConfirmed
    {
		get 
		{ 
			return isConfirmed;
		}
	}

	void Start()
    {
		myRenderer = GetComponent<Renderer>();
		myRenderer.material = StandardMat;
    }

	public override void SelectedUpdate()
    {
		//Input
		if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteract())
		{
			// Toggling happens only through SelectedUpdate, so only the selected cell reacts to
			// interact.
			if (isConfirmed == true)
			{
				myRenderer.material = Highlightmat;
				isConfirmed = false;
			}
			else
			{
				myRenderer.material = ConfirmedMat;
				isConfirmed = true;
			}
		}
    }

	public override void SetSelected()
    {
		if (isConfirmed == false)
			myRenderer.material = Highlightmat;
		else
			myRenderer.material = ConfirmedHighlightMat;
	}

	public override void UnsetSelected()
	{
		if (isConfirmed == false)
			myRenderer.material = StandardMat;
		else
			myRenderer.material = ConfirmedMat;
	}


}
