/*
 * Puzzle state for the film projector: a cursor over the fuses that the player moves with
 * directional input and uses to switch the selected fuse's state. Entering selects the first fuse,
 * so the fuse list must not be empty. Each update moves the cursor along the neighbour links,
 * cycles the fuse on interact, then checks every answer group. Once all groups are solved, the
 * puzzle is marked completed. The completion sound plays through a handler that is attached only
 * while the puzzle is entered.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using Dravotec.AV_Origin;

public class FilmprojectorPuzzle : Puzzle
{
    /// <summary>
    /// The fuses passed in; fuses[0] is where the cursor starts.
    /// </summary>
    readonly List<FilmprojectorSelectable> fuses;
    FilmprojectorSelectable selectedFuse;
    private string UniquePuzzleID;

    private List<FilmprojectorSelectable> Fuses;
    private List<AnswerList> Answers;

    private AudioClip selectAudio;
    private AudioClip switchButtonAudio;
    private AudioClip puzzleCompletedAudio;
    private AudioSource audioSource;

    public FilmprojectorPuzzle(string puzzleID, List<FilmprojectorSelectable> Fuses, List<AnswerList> Answerchecking, 
        AudioClip selectAudio, AudioClip switchButtonAudio, AudioClip puzzleCompletedAudio, AudioSource audioSource)
        : base(puzzleID)
    {
        fuses = Fuses;
        Answers = Answerchecking;
        this.selectAudio = selectAudio;
        this.switchButtonAudio = switchButtonAudio;
        this.puzzleCompletedAudio = puzzleCompletedAudio;
        this.audioSource = audioSource;
    }

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();
        selectedFuse = fuses[0];
        selectedFuse.SetSelected();
        // Subscribed on entry and removed on exit, so the completion sound plays once.
        OnCompletedPuzzle += HandleCompletedPuzzle;
    }

    public override void ExitPuzzle()
    {
        selectedFuse.UnsetSelected();
        selectedFuse = null;
        OnCompletedPuzzle -= HandleCompletedPuzzle;
        base.ExitPuzzle();
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // The four moves are checked in turn within one frame, so with several directions held the
        // cursor can step more than once. A null neighbour blocks that direction.
        if (PuzzleInput.IsLimitedPuzzleLeft() && selectedFuse.LeftArr != null)
        {
            selectedFuse.UnsetSelected();
            selectedFuse = selectedFuse.LeftArr;
            selectedFuse.SetSelected();
            PlayAudioClip(selectAudio);
        }
        if (PuzzleInput.IsLimitedPuzzleRight() && selectedFuse.RightArr != null)
        {
            selectedFuse.UnsetSelected();
            selectedFuse = selectedFuse.RightArr;
            selectedFuse.SetSelected();
            PlayAudioClip(selectAudio);
        }
        if (PuzzleInput.IsLimitedPuzzleUp() && selectedFuse.UpArr != null)
        {
            selectedFuse.UnsetSelected();
            selectedFuse = selectedFuse.UpArr;
            selectedFuse.SetSelected();
            PlayAudioClip(selectAudio);
        }
        if (PuzzleInput.IsLimitedPuzzleDown() && selectedFuse.DownArr != null)
        {
            selectedFuse.UnsetSelected();
            selectedFuse = selectedFuse.DownArr;
            selectedFuse.SetSelected();
            PlayAudioClip(selectAudio);
        }

        if (selectedFuse != null)
        {
            if (PuzzleInput.IsLimitedPuzzleInteract())
            {
                PlayAudioClip(switchButtonAudio);
                selectedFuse.SelectNext();
            }

        }

        // Runs every frame the puzzle updates, including frames with no input.
        PuzzleCompleted();
    }

    /// <summary>
    /// Every answer group is evaluated even after one fails, so each group's IsSolved runs and sets
    /// its lamp on every check.
    /// </summary>
    public void PuzzleCompleted()
    {
        bool solved = true;

        for (int i = 0; i < Answers.Count; i++)
        {
            if (!Answers[i].IsSolved())
                solved = false;
        }

        if (!solved)
            return;

        SetCompleted();
    }


    void HandleCompletedPuzzle(object sender, EventArgs e)
    {
        PlayAudioClip(puzzleCompletedAudio);
    }

    private void PlayAudioClip(AudioClip clip)
    {
        if (audioSource != null && clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
