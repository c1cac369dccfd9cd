/*
 * Game logic for a 3 by 3 grid of numerals that is solved when every row and every column adds up
 * to 10. The grid is stored row by row, so index = row * 3 + column, and Xes holds one marker per
 * line: three rows, then three columns. Each frame OnUpdate advances every numeral and lets the
 * selected one handle its own input. It then moves the selection with the arrows while nothing is
 * locked in, toggles lock-in on interact, and rechecks the sums once the selected numeral is not
 * turning. Events report selection, lock-in, digit changes, newly completed lines and completion
 * so that sounds can be played.
 */
using System.Collections.Generic;
using UnityEngine;

public class CaveDoorPuzzle : Dravotec.AV_Origin.Puzzle
{
    readonly List<CaveDoorSelectable> numerals;
    readonly Animation animation;

    readonly List<CaveDoorX> Xes;

    /// <summary>
    /// The highlighted numeral; it is null outside the puzzle, and OnUpdate then does nothing.
    /// </summary>
    CaveDoorSelectable selectedNum = null;

    //bools for checking rows equal correct
    // h means horizontal ; v means vertical
    bool H0 = false;
    /// <summary>
    /// Each flag keeps the result of the last CheckCorrect, so the next call can tell when a line
    /// has just become correct.
    /// </summary>
    bool H1 = false;
    bool H2 = false;
    bool V0 = false;
    bool V1 = false;
    bool V2 = false;


    public CaveDoorPuzzle(string puzzleID, List<CaveDoorSelectable> numerals, Animation animation, List<CaveDoorX> Xes)
        : base(puzzleID)
    {
        this.numerals = numerals;
        this.animation = animation;
        this.Xes = Xes;
        for (int i = 0; i < numerals.Count; i++)
        {
            // Subscribed once for the puzzle's lifetime; a change to any numeral is forwarded as
            // OnAlterActivatedDigit.
            numerals[i].OnDigitAltered += HandleOnDigitAltered;
        }
    }

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();
        // Picks the first rotatable numeral in grid order, so a fixed cell at index 0 is passed
        // over.
        for (int i = 0; i < numerals.Count; i++)
        {
            if (numerals[i].isRotatable)
            {
                this.selectedNum = numerals[i];
                break;
            }
        }
        selectedNum.SetSelected();
    }

    public override void ExitPuzzle()
    {
        selectedNum.UnsetSelected();
        selectedNum = null;
        base.ExitPuzzle();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (selectedNum == null)
        {
            return;
        }

        // Every numeral is advanced, not only the selected one, so a tile keeps animating after
        // the selection moves away. This also clears each WasChanged flag before SelectedUpdate
        // may set it again below.
        for (int i = 0; i < numerals.Count; i++)
        {
            numerals[i].OnUpdate();

        }

        if (selectedNum != null)
        {
            selectedNum.SelectedUpdate();
        }

        // In the row-by-row layout, ±1 is the same row and ±3 is the cell above or below; for the
        // centre, index 4, these are 5, 3, 7 and 1.
        int selectedIndex = numerals.IndexOf(selectedNum);
        int selectRightLocalIndex = selectedIndex + 1;
        int selectLeftLocalIndex = selectedIndex - 1;

        int selectDownLocalIndex = selectedIndex + 3;
        int selectUpLocalIndex = selectedIndex - 3;



        //select next selectable numeral
        if (!selectedNum.ConfirmedSelected)
        {

            // While a numeral is locked in, the arrows belong to it, so the selection moves only
            // when it is not.
            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleLeft())
            {
                bool foundNeighbour = false;
                // Scans back toward index 0 for the nearest rotatable numeral, crossing row
                // boundaries; from index 3 it tries 2, 1 and 0. If none is found, it takes the
                // last rotatable numeral from the end.
                for (int i = selectLeftLocalIndex; i >= 0; i--)
                {
                    if (numerals[i].isRotatable == true)
                    {
                        selectedNum.UnsetSelected();
                        selectedNum = numerals[i];
                        selectedNum.SetSelected();

                        EventHelper.RaiseEvent<object, System.EventArgs>(this, OnSelectedDigit, System.EventArgs.Empty);

                        foundNeighbour = true;
                        break;
                    }
                }

                if (!foundNeighbour)
                {
                    for (int i = numerals.Count - 1; i >= 0; i--)
                    {
                        if (numerals[i].isRotatable == true)
                        {
                            selectedNum.UnsetSelected();
                            selectedNum = numerals[i];
                            selectedNum.SetSelected();

                            EventHelper.RaiseEvent<object, System.EventArgs>(this, OnSelectedDigit, System.EventArgs.Empty);

                            break;
                        }
                    }
                }

            }
            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleRight())
            {
                bool foundNeighbour = false;
                // Scans forward to the end of the list, again crossing rows; from index 5 it tries
                // 6, 7 and 8.
                for (int i = selectRightLocalIndex; i <= numerals.Count - 1; i++)
                {
                    if (numerals[i].isRotatable == true)
                    {
                        selectedNum.UnsetSelected();
                        selectedNum = numerals[i];
                        selectedNum.SetSelected();

                        EventHelper.RaiseEvent<object, System.EventArgs>(this, OnSelectedDigit, System.EventArgs.Empty);

                        foundNeighbour = true;

                        break;
                    }
                }

                if (!foundNeighbour)
                {
                    for (int i = 0; i >= 0; i++)
                    {
                        if (numerals[i].isRotatable == true)
                        {
                            selectedNum.UnsetSelected();
                            selectedNum = numerals[i];
                            selectedNum.SetSelected();

                            EventHelper.RaiseEvent<object, System.EventArgs>(this, OnSelectedDigit, System.EventArgs.Empty);

                            break;
                        }
                    }
                }

            }

            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleDown())
            {
                // Indices 0 to 5 have a row below. Only the cell directly below is tried, and if
                // it is not rotatable the selection stays put.
                if (selectedIndex < 6)
                {
                    if (numerals[selectDownLocalIndex].isRotatable == true)
                    {

                        selectedNum.UnsetSelected();
                        selectedNum = numerals[selectDownLocalIndex];
                        selectedNum.SetSelected();

                        EventHelper.RaiseEvent<object, System.EventArgs>(this, OnSelectedDigit, System.EventArgs.Empty);
                    }
                }
            }
            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleUp())
            {
                // Indices 3 to 8 have a row above; a non-rotatable cell above blocks the move.
                if (selectedIndex > 2)
                {
                    if (numerals[selectUpLocalIndex].isRotatable == true)
                    {
                        selectedNum.UnsetSelected();
                        selectedNum = numerals[selectUpLocalIndex];
                        selectedNum.SetSelected();

                        EventHelper.RaiseEvent<object, System.EventArgs>(this, OnSelectedDigit, System.EventArgs.Empty);
                    }
                }
            }

        }

        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteract())
        {
            // Toggling lock-in changes the border material and hands up/down to the numeral from
            // the next frame's SelectedUpdate.
            selectedNum.ConfirmedSelected = !selectedNum.ConfirmedSelected;
            EventHelper.RaiseEvent<object, System.EventArgs>(this, OnActivateDigit, System.EventArgs.Empty);
        }
        // Only the selected numeral is checked here; CheckAllCorrect separately refuses completion
        // while any numeral is turning or was changed this frame.
        if (!selectedNum.IsBusy)
        {
            CheckCorrect();
        }
    }

    public void CheckCorrect()
    {
        // Previous results are kept to find lines that switch from wrong to right during this
        // call.
        bool oldH0 = H0;
        bool oldH1 = H1;
        bool oldH2 = H2;
        bool oldV0 = V0;
        bool oldV1 = V1;
        bool oldV2 = V2;

        //check row 1
        if (numerals[0].Value + numerals[1].Value + numerals[2].Value == 10)
        {
            // Values run 1 to 9, so for example 1 + 2 + 7 or 3 + 3 + 4 makes this row correct;
            // Xes[0] is this row's marker.
            H0 = true;

            Xes[0].isCorrect = true;
        }
        else
        {
            H0 = false;
            Xes[0].isCorrect = false;
        }

        //check row 2
        if (numerals[3].Value + numerals[4].Value + numerals[5].Value == 10)
        {
            H1 = true;

            Xes[1].isCorrect = true;
        }
        else
        {
            H1 = false;
            Xes[1].isCorrect = false;
        }

        //check row 3
        if (numerals[6].Value + numerals[7].Value + numerals[8].Value == 10)
        {
            H2 = true;

            Xes[2].isCorrect = true;
        }
        else
        {
            H2 = false;
            Xes[2].isCorrect = false;
        }

        //check column 1
        if (numerals[0].Value + numerals[3].Value + numerals[6].Value == 10)
        {
            // Columns take every third index; column 0 is cells 0, 3 and 6, and its marker is
            // Xes[3].
            V0 = true;

            Xes[3].isCorrect = true;
        }
        else
        {
            V0 = false;
            Xes[3].isCorrect = false;
        }

        //check column 2
        if (numerals[1].Value + numerals[4].Value + numerals[7].Value == 10)
        {
            V1 = true;

            Xes[4].isCorrect = true;
        }
        else
        {
            V1 = false;
            Xes[4].isCorrect = false;
        }

        //check column 3
        if (numerals[2].Value + numerals[5].Value + numerals[8].Value == 10)
        {
            V2 = true;

            Xes[5].isCorrect = true;
        }
        else
        {
            V2 = false;
            Xes[5].isCorrect = false;
        }

        // Completion is tried first, and line sounds are raised only when the grid is not
        // finished.
        if (!CheckAllCorrect())
        {
            // True when at least one line's flag went from false to true. Lines that stay correct
            // or turn wrong raise nothing, and two lines completing at once still raise a single
            // event.
            if (oldH0 != H0 && H0 || oldH1 != H1 && H1 || oldH2 != H2 && H2 || oldV0 != V0 && V0 || oldV1 != V1 && V1 || oldV2 != V2 && V2)
            {
                EventHelper.RaiseEvent<object, System.EventArgs>(this, OnRowComplete, System.EventArgs.Empty);
            }
        }
    }
    public override void SetCompleted()
    {
        base.SetCompleted();
        // Plays the door animation after the base has marked the puzzle completed.
        animation.Play();
    }

    public bool CheckAllCorrect()
    {
        for (int i = 0; i < numerals.Count; i++)
        {
            // WasChanged covers the frame a turn starts, before that numeral's OnUpdate has set
            // IsBusy; together the two flags hold completion back until every numeral has stopped.
            if (numerals[i].IsBusy || numerals[i].WasChanged)
                return false;
        }

        if (H0 && H1 && H2 && V0 && V1 && V2)
        {
            SetCompleted();
            EventHelper.RaiseEvent<object, System.EventArgs>(this, OnPuzzleCompleted, System.EventArgs.Empty);
            return true;
        }
        return false;
    }

    public event EventHandler<object, System.EventArgs> OnSelectedDigit;
    public event EventHandler<object, System.EventArgs> OnActivateDigit;
    /// <summary>
    /// Raised from HandleOnDigitAltered whenever any numeral reports a change.
    /// </summary>
    public event EventHandler<object, System.EventArgs> OnAlterActivatedDigit;
    public event EventHandler<object, System.EventArgs> OnRowComplete;
    public event EventHandler<object, System.EventArgs> OnPuzzleCompleted;

    private void HandleOnDigitAltered(object sender, System.EventArgs e)
    {
        EventHelper.RaiseEvent<object, System.EventArgs>(this, OnAlterActivatedDigit, System.EventArgs.Empty);
    }

}
