/*
 * Runs the math puzzle over a grid of diamond cells laid out four to a row. Each frame it moves
 * the selection with the direction inputs and lets the selected cell handle the interact toggle.
 * It completes once every cell's confirmed flag matches its expected answer.
 */
using System.Collections.Generic;
using UnityEngine;

public class MathPuzzle : Dravotec.AV_Origin.Puzzle
{
    private readonly List<MathDiamondSelectable> Slots;
    private MathDiamondSelectable selectedSlot;

    public MathPuzzle(string puzzleID, List<MathDiamondSelectable> Slots) : base(puzzleID)
    {
        this.Slots = Slots;
    }

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();
        selectedSlot = Slots[0];
        selectedSlot.SetSelected();
    }

    public override void ExitPuzzle()
    {
        selectedSlot.UnsetSelected();
        selectedSlot = null;
        base.ExitPuzzle();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // Moves are guarded for two rows: right stops at 3 and 7, left at 0 and 4, down (+4) works
        // only from 0 to 3, and up (-4) only from 4 and above; e.g. from 5, up goes to 1. All
        // targets come from the frame's starting index.
        int SelectedId = Slots.IndexOf(selectedSlot);
        int Right = SelectedId + 1;
        int Left = SelectedId - 1;
        int Down = SelectedId + 4;
        int Up = SelectedId - 4;

        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleRight() && SelectedId != 3 && SelectedId != 7)
        {
            selectedSlot.UnsetSelected();
            selectedSlot = Slots[Right];
            selectedSlot.SetSelected();
        }

        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleLeft() && SelectedId != 0 && SelectedId != 4)
        {
            selectedSlot.UnsetSelected();
            selectedSlot = Slots[Left];
            selectedSlot.SetSelected();
        }

        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleDown() && SelectedId < 4)
        {
            selectedSlot.UnsetSelected();
            selectedSlot = Slots[Down];
            selectedSlot.SetSelected();
        }

        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleUp() && SelectedId > 3)
        {
            selectedSlot.UnsetSelected();
            selectedSlot = Slots[Up];
            selectedSlot.SetSelected();
        }

        if (selectedSlot != null)
        {
            selectedSlot.SelectedUpdate();
        }

        AnswerCheck();
    }
    public void AnswerCheck()
    {
        bool allCorrect = true;
        for (int i = 0; i < Slots.Count; i++)
        {
            // A cell that should stay unconfirmed fails if it is confirmed, so extra confirmations
            // block completion just as missing ones do.
            if (Slots[i].IsConfirmed != Slots[i].AnswerIsDiamond)
            {
                allCorrect = false;
                break;
            }
        }
        if (allCorrect)
        {
            SetCompleted();
        }
    }
}
