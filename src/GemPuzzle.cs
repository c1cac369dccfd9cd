/*
 * A grid puzzle over pivots that link to neighbours in four directions, each holding four gems.
 * While no rotation is running, directional input moves the selection along those links, and
 * interact starts turning the selected pivot and cycles its gem references to match.
 * RotatingActivated then blocks input and exit until the pivot's animation ends and its gems are
 * reparented. On every frame without a rotation in progress, CheckAnswer tests all pivots and
 * completes the puzzle when each one is correct. Selection changes, rotations and completion each
 * raise an event for sound.
 */
using Dravotec;
using Dravotec.AV_Origin;
using System;
using System.Collections.Generic;
using UnityEngine;

//---------------------
//	Gem Puzzle
//---------------------
public class GemPuzzle : Puzzle
{
	private readonly List<GemPuzzlePivotSelectable> Pivots;

    private GemPuzzlePivotSelectable selectedPivot;
    private GemPuzzleGem GemPlaceHolder;
    /// <summary>
    /// Set from the start of a turn until the pivot stops rotating; while it is set, input and exit
    /// are ignored.
    /// </summary>
    private bool RotatingActivated;

    public event EventHandler<object, System.EventArgs> OnSelectionChanged;         //Selection
    public event EventHandler<object, System.EventArgs> OnRotateSelected;           //Rotate
    public event EventHandler<object, System.EventArgs> OnPuzzleComplete;           //Check Answer

    public GemPuzzle(string puzzleID, List<GemPuzzlePivotSelectable> Pivots) : base(puzzleID)
    {
        this.Pivots = Pivots;
    }
	
	public override void EnterPuzzle()
	{
		base.EnterPuzzle();

        // Selection always starts at the first pivot, so the list must not be empty.
        selectedPivot = Pivots[0];
        selectedPivot.SetSelected();
	}

	public override void ExitPuzzle()
	{
        // Leaving mid-turn is refused, so the gems are reparented before the selection is cleared.
        if (RotatingActivated)
            return;

        selectedPivot.UnsetSelected();
        selectedPivot = null;
		
		base.ExitPuzzle();
	}
	
	public override void OnUpdate()
	{
		base.OnUpdate();

        // Before EnterPuzzle and after ExitPuzzle nothing is selected, and the update does
        // nothing.
        if (selectedPivot == null)
            return;

        // Gives the selected pivot its per-frame update before any input is read.
        selectedPivot.SelectedUpdate();

        //Selection
        if (!RotatingActivated)
        {
            // A missing neighbour link or a pivot that is still turning blocks the move.
            if (PuzzleInput.IsLimitedPuzzleLeft() && selectedPivot.LeftArr != null && !selectedPivot.IsRotating)
            {
                selectedPivot.UnsetSelected();          //Remove selection from current pivot
                selectedPivot = selectedPivot.LeftArr;  //Setting newly selected pivot
                selectedPivot.SetSelected();            //Select newly selected pivot
                EventHelper.RaiseEvent(this, OnSelectionChanged, System.EventArgs.Empty);
            }
            if (PuzzleInput.IsLimitedPuzzleRight() && selectedPivot.RightArr != null && !selectedPivot.IsRotating)
            {
                selectedPivot.UnsetSelected();          //Remove selection from current pivot
                selectedPivot = selectedPivot.RightArr; //Setting newly selected pivot
                selectedPivot.SetSelected();            //Select newly selected pivot
                EventHelper.RaiseEvent(this, OnSelectionChanged, System.EventArgs.Empty);
            }
            if (PuzzleInput.IsLimitedPuzzleUp() && selectedPivot.UpArr != null && !selectedPivot.IsRotating)
            {
                selectedPivot.UnsetSelected();          //Remove selection from current pivot
                selectedPivot = selectedPivot.UpArr;    //Setting newly selected pivot
                selectedPivot.SetSelected();            //Select newly selected pivot
                EventHelper.RaiseEvent(this, OnSelectionChanged, System.EventArgs.Empty);
            }
            if (PuzzleInput.IsLimitedPuzzleDown() && selectedPivot.DownArr != null && !selectedPivot.IsRotating)
            {
                selectedPivot.UnsetSelected();          //Remove selection from current pivot
                selectedPivot = selectedPivot.DownArr;  //Setting newly selected pivot
                selectedPivot.SetSelected();            //Select newly selected pivot
                EventHelper.RaiseEvent(this, OnSelectionChanged, System.EventArgs.Empty);
            }
            //Rotate
            if (PuzzleInput.IsLimitedPuzzleInteract() && !selectedPivot.IsRotating)
            {
                GemPlaceHolder = null;              //Make sure there isn't information left over somewhere
                // The references shift one place: with north a, east b, south c and west d, the
                // result is north d, west c, south b and east a.
                selectedPivot.Rotate();
                GemPlaceHolder = selectedPivot.NorthGem;
                selectedPivot.NorthGem = selectedPivot.WestGem;
                selectedPivot.WestGem = selectedPivot.SouthGem;
                selectedPivot.SouthGem = selectedPivot.EastGem;
                selectedPivot.EastGem = GemPlaceHolder;

                RotatingActivated = true;
                EventHelper.RaiseEvent(this, OnRotateSelected, System.EventArgs.Empty);
            }
        }
        //Check for correct selection
        if (RotatingActivated)
        {
            // Once the animation ends, the gems go back under their rotation parents, and input
            // resumes on the next frame.
            if (!selectedPivot.IsRotating)
            {
                selectedPivot.ReturnParents();      //Returns Gems to proper rotational child
                RotatingActivated = false;          //Toggle rotation activation back off
            }
        }
        else
        {
            // The answer is checked only between turns, after the gems are back in place.
            CheckAnswer();
        }
    }

    public void CheckAnswer()
    {
        bool correct = true;
        // Every pivot must report correct; a single wrong pivot blocks completion.
        for (int i = 0; i < Pivots.Count; i++)
        {
            if (!Pivots[i].IsCorrect) {
                correct = false;
            }
		}

        if (correct)
        {
			RotatingActivated = false;
			SetCompleted();
			EventHelper.RaiseEvent(this, OnPuzzleComplete, System.EventArgs.Empty);
        }
    } 
}
