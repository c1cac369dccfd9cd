/*
 * A lamp node that shows its power state each frame and raises the nail-correct event whenever
 * that state flips. When the answer lamp loses power, it raises PuzzleCompleted once and then
 * clears isAnswer, so the event cannot repeat.
 */
using System;
using UnityEngine;

public class DPlamp : DPWireConnector {

    public Renderer zenderer;

	public Material DepoweredMat;
	public Material PoweredMat;

	public bool isAnswer;
	/// <summary>
	/// Starts true to match the powered state set in Start, so the first frame raises no event.
	/// </summary>
	private bool hasBeenPowered = true;

    public override event EventHandler<EventArgs> PuzzleCompleted;

	public override void Start()
    {
        base.Start();
		zenderer = GetComponent<Renderer>();
		zenderer.material = PoweredMat;
		isPowered = true;
	}

	void Update()
    {
		if (isPowered) {
			if (!hasBeenPowered && dpPuzzle != null) {
				dpPuzzle.ThrowNailCorrectEvent();
				hasBeenPowered = true;
			}

			zenderer.material = PoweredMat;
		}
        else {
			if (hasBeenPowered && dpPuzzle != null) {
				dpPuzzle.ThrowNailCorrectEvent();
				hasBeenPowered = false;
			}
			zenderer.material = DepoweredMat;
		}
		
		if (isAnswer == true && !isPowered) {
			EventHelper.RaiseEvent(this, PuzzleCompleted, EventArgs.Empty);
            isAnswer = false;
		}		
	}
}
