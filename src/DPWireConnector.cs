/*
 * A selectable node of the wire puzzle that the player can nail or unnail, which flips its power
 * flag, changes the puzzle's shared nail count and swaps its highlight material. SetPuzzle has to
 * run before any selection input, because SelectedUpdate, Nail and Unnail all go through dpPuzzle.
 * Nailing spends one nail and depowers the node. Unnailing returns the nail and repowers it. Each
 * change asks the puzzle to Check. The four arrow fields name the neighbours used for directional
 * navigation.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Dravotec.AV_Origin;

public class DPWireConnector : DPConnectorSelectable {

	public Renderer blenderer;

	public Material ConfirmedMat;
	public Material HighlightMat;
	public Material ConfirmedHighlightMat;

	public bool isPowered;
	
	protected DPPuzzle dpPuzzle;

	[HideInInspector]
	public List<DPWire> wires = new List<DPWire>();
	public bool isNailable;
	public bool isNailed;

	public DPWireConnector leftArr, rightArr, upArr, downArr;

    public override event EventHandler<EventArgs> PuzzleCompleted;

    public override DPConnectorSelectable LeftArr { get { return leftArr; } }
    public override DPConnectorSelectable RightArr { get { return rightArr; } }
    public override DPConnectorSelectable UpArr { get { return upArr; } }
    public override DPConnectorSelectable DownArr { get { return downArr; } }

    public override void SetPuzzle(DPPuzzle dpPuzzle)
    {
        this.dpPuzzle = dpPuzzle; 
    }

	public virtual void Start()
    {
        blenderer = GetComponent<Renderer>();

		// Nailable nodes start hidden and only appear while selected or once nailed.
		if (isNailable) {
			blenderer.enabled = false;
		}
	}

	public override void SelectedUpdate()
    {
        // Toggles only on an interact press and only before the puzzle timer starts. A nail is
        // placed only while nailCount is above zero, and each toggle raises the activate-nail
        // event.
        if (!dpPuzzle.timerStarted && PuzzleInput.IsLimitedPuzzleInteract()) {
            if (isNailed) {
                Unnail();
                dpPuzzle.ThrowActivateNailEvent();
            }
            else if (!isNailed && isNailable && dpPuzzle.nailCount > 0) {
                Nail();
                dpPuzzle.ThrowActivateNailEvent();
            }
        }
	}

	public override void SetSelected()
    {
		if (!isNailed) {
			blenderer.enabled = true;
			blenderer.material = HighlightMat;
		}
		else {
			blenderer.enabled = true;
			blenderer.material = ConfirmedHighlightMat;
		}
	}
	
	public override void UnsetSelected()
    {
		// An unnailed node is hidden again on deselection, while a nailed one stays visible with
		// the confirmed material.
		if (!isNailed) {
			blenderer.enabled = false;
		}
		else {
			blenderer.material = ConfirmedMat;
		}
	}

	public override void Nail()
    {
		// The guard keeps a repeated call from spending a second nail. For example, nailCount 2
		// becomes 1, not 0.
		if (!isNailed) {
			blenderer.material = ConfirmedMat;

			isNailed = true;
			dpPuzzle.nailCount--;

			isPowered = false;
			dpPuzzle.Check();
		}
	}

	public override void Unnail()
    {
		if (isNailed) {
			blenderer.material = HighlightMat;

			isNailed = false;
			dpPuzzle.nailCount++;

			isPowered = true;
			dpPuzzle.Check();
		}
	}
}
