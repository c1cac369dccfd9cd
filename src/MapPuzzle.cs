/*
 * Runs the map puzzle, where disks are placed into slots. It alternates between slot mode, which
 * moves a visible slot marker across four slots, and disk mode, which cycles through disks not yet
 * deployed. Interact in slot mode either takes back the disk in the chosen slot or switches to
 * disk mode. Interact in disk mode drops the chosen disk into the slot and returns to slot mode.
 * Each frame it completes the puzzle once every disk sits in the slot its answer index names.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapPuzzle : Dravotec.AV_Origin.Puzzle
{
    private readonly List<MapPuzzleDiskSelectable> Disks;
    private readonly List<MapPuzzleSlotSelectable> Slots;
    private MapPuzzleDiskSelectable selectedDisk;
    private MapPuzzleSlotSelectable selectedSlot;
    /// <summary>
    /// False means slot mode and true means disk mode; it is public and is not reset by entering or
    /// exiting.
    /// </summary>
    public bool DiskSelectMode;

    public MapPuzzle(string puzzleID, List<MapPuzzleDiskSelectable> Disks, List<MapPuzzleSlotSelectable> Slots) : base(puzzleID)
    {
        this.Disks = Disks;
        this.Slots = Slots;
    }

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();
        // Every slot is hidden first, so only the current slot's object is shown as the marker.
        for (int i = 0; i < Slots.Count; i++)
        {
            selectedSlot = Slots[i];
            selectedSlot.gameObject.SetActive(false);
        }
        selectedSlot = Slots[0];
        selectedSlot.gameObject.SetActive(true);
        for (int i = 0; i < Disks.Count; i++)
        {
            if (Disks[i].Deployed == false)
            {
                Disks[i].SetSelected();
                selectedDisk = Disks[i];
                break;
            }
        }
    }

    public override void ExitPuzzle()
    {
        if (selectedSlot != null)
        {
            selectedSlot.gameObject.SetActive(false);
            selectedSlot = null;
        }
        if (selectedDisk != null)
        {
            selectedDisk.UnsetSelected();
            selectedDisk = null;
        }
        base.ExitPuzzle();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // All neighbour indices are taken from the selection at the start of the frame; slot moves
        // stop at indices 0 and 3.
        int SelectedId = Slots.IndexOf(selectedSlot);
        int Right = SelectedId + 1;
        int Left = SelectedId - 1;
        int DRight = Disks.IndexOf(selectedDisk) + 1;
        int DLeft = Disks.IndexOf(selectedDisk) - 1;

        if (DiskSelectMode == false)
        {
            // In slot mode no disk stays highlighted, even though selectedDisk is kept.
            if (selectedDisk != null) selectedDisk.UnsetSelected();
            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleLeft() && SelectedId != 0)
            {
                selectedSlot.gameObject.SetActive(false);
                selectedSlot = Slots[Left];
                selectedSlot.gameObject.SetActive(true);
            }

            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleRight() && SelectedId != 3)
            {
                selectedSlot.gameObject.SetActive(false);
                selectedSlot = Slots[Right];
                selectedSlot.gameObject.SetActive(true);
            }
        }
        if (DiskSelectMode == true)
        {
            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleLeft())
            {
                // Scans outward and skips deployed disks, stopping at the nearest free one; if
                // none is found, the selection stays where it is.
                for (int i = DLeft; i >= 0; i--)
                {
                    if (Disks[i].Deployed == false)
                    {
                        selectedDisk.UnsetSelected();
                        selectedDisk = Disks[i];
                        selectedDisk.SetSelected();
                        break;
                    }
                }
            }

            if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleRight())
            {
                for (int i = DRight; i < Disks.Count; i++)
                {
                    if (Disks[i].Deployed == false)
                    {
                        selectedDisk.UnsetSelected();
                        selectedDisk = Disks[i];
                        selectedDisk.SetSelected();
                        break;
                    }
                }
            }

            if (selectedDisk != null)
            {
                selectedDisk.SelectedUpdate();
            }
        }

        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteract())
        {
            if (DiskSelectMode == false)
            {
                // Taking a disk back returns it to its start position and frees the slot; the mode
                // stays on slots.
                if (selectedSlot.Stuffed != null)
                {
                    selectedDisk = selectedSlot.Stuffed;
                    selectedDisk.Return();
                    selectedDisk.Deployed = false;
                    selectedSlot.Stuffed = null;
                }
                else
                {
                    DiskSelectMode = true;
                    for (int i = 0; i < Disks.Count; i++)
                    {
                        if (Disks[i].Deployed == false)
                        {
                            selectedDisk.UnsetSelected();
                            selectedDisk = Disks[i];
                            selectedDisk.SetSelected();
                            break;
                        }
                    }
                }
            }
            else
            {
                DiskSelectMode = false;
                selectedDisk.Place(selectedSlot.X, selectedSlot.Y, selectedSlot.Z);
                selectedDisk.Deployed = true;
                // The as cast stores null for any disk type other than MapPuzzleDisk, leaving the
                // slot looking empty.
                selectedSlot.Stuffed = selectedDisk as MapPuzzleDisk;
            }            
        }
        bool allCorrect = true;
        for (int i = 0; i < Disks.Count; i++)
        {
            // CorrectAns is used as an index into Slots, so each answer must lie within the slot
            // list; with no disks the loop never runs and the puzzle completes.
            if (Slots[Disks[i].CorrectAns].Stuffed != Disks[i])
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
