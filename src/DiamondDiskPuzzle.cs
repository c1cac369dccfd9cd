/*
 * Moves a highlight across the disks with left and right input and passes per-frame input to the
 * highlighted disk. The puzzle completes once every disk's selected diamond index equals its
 * correct index. EnterPuzzle must run before OnUpdate, because it sets the highlighted disk that
 * OnUpdate reads.
 */
using UnityEngine;
using System.Collections.Generic;
using Dravotec.AV_Origin;

public class DiamondDiskPuzzle : Puzzle
{
    readonly List<DiamondDiskSelectable> Disks;
    DiamondDiskSelectable selectedDisk;

    public DiamondDiskPuzzle(string puzzleID, List<DiamondDiskSelectable> Disks) :
        base(puzzleID)
    {
        this.Disks = Disks;
    }

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();
        selectedDisk = Disks[0];
        selectedDisk.SetSelected();
    }

    public override void ExitPuzzle()
    {
        selectedDisk.UnsetSelected();
        selectedDisk = null;

        base.ExitPuzzle();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        int curInd = Disks.IndexOf(selectedDisk);
        int nextRight = curInd + 1;
        int nextLeft = curInd - 1;

        // Navigation stays within indices 0 to 2. Both target indices are computed before either
        // move runs, so at index 1 with both inputs held, the highlight goes to 0 and then ends on
        // 2.
        if (PuzzleInput.IsLimitedPuzzleLeft() && curInd != 0)
        {
            selectedDisk.UnsetSelected();
            selectedDisk = Disks[nextLeft];

            selectedDisk.SetSelected();
        }
        if (PuzzleInput.IsLimitedPuzzleRight() && curInd != 2)
        {
            selectedDisk.UnsetSelected();
            selectedDisk = Disks[nextRight];

            selectedDisk.SetSelected();
        }

        // Only the highlighted disk receives SelectedUpdate, so interact input cycles diamonds on
        // that disk alone.
        if (selectedDisk != null)
        {
            selectedDisk.SelectedUpdate();
        }

        CheckAnswer();
    }

    public void CheckAnswer()
    {
        bool correct = true;
        // This check runs every frame, and an empty list leaves correct true.
        for (int i = 0; i < Disks.Count; i++)
        {
            if (Disks[i].CorrectAnswerID != Disks[i].SelectedDiamondID)
            {
                correct = false;
                break;
            }
        }

        if (correct == true)
        {
            SetCompleted();
        }
    }

}
