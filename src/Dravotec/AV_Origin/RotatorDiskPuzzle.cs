/*
 * Runs a three-wheel rotation puzzle in which selection, rotation and audio all live in the puzzle
 * object rather than in event handlers. Each update first advances every element's animation, then
 * lets the selected element handle left and right input, then moves the selection on down and up
 * input. Success and failure are decided elsewhere and reported through the check button's events,
 * which EnterPuzzle subscribes and ExitPuzzle removes. EnterPuzzle also looks up scene objects by
 * name so that ExitPuzzle can clear their highlights.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
  public class RotatorDiskPuzzle : Puzzle
  {
    private readonly List<RotatorSelectable> rotatorDisks;
    private RotatorSelectable selectedDisk;
    private CheckButton checkButton;


    /// <summary>
    /// Found by object name in EnterPuzzle and used only to clear highlights on exit, so ExitPuzzle
    /// needs EnterPuzzle to have run first.
    /// </summary>
    private RotatorDisk rotatorDisk0;
    private RotatorDisk rotatorDisk1;
    private RotatorDisk rotatorDisk2;

    private CheckButton checkButtonSelector;
    private AudioClip selectDiskAudio;
    private AudioClip rotateDiskAudio;
    private AudioClip checkPuzzleFailAudio;
    private AudioClip checkPuzzleCompleteAudio;
    private CommandBehaviour onPuzzleFailCommandBehaviour;
    private AudioSource audioSource;

    public RotatorDiskPuzzle(string puzzleID,
      List<RotatorSelectable> rotatorDisks, CheckButton checkButton,
      AudioClip selectDiskAudio, AudioClip rotateDiskAudio, AudioClip checkPuzzleFailAudio,
      CommandBehaviour OnPuzzleFailCommandBehaviour, AudioClip checkPuzzleCompleteAudio,
      AudioSource audioSource) : base(puzzleID) {
      this.rotatorDisks = rotatorDisks;
      this.checkButton = checkButton;

      this.selectDiskAudio = selectDiskAudio;
      this.rotateDiskAudio = rotateDiskAudio;
      this.checkPuzzleFailAudio = checkPuzzleFailAudio;
      this.checkPuzzleCompleteAudio = checkPuzzleCompleteAudio;
      this.onPuzzleFailCommandBehaviour = OnPuzzleFailCommandBehaviour;
      this.audioSource = audioSource;
    }

    public override void EnterPuzzle()
    {
      base.EnterPuzzle();

      // The selection starts at index 1, not 0.
      selectedDisk = rotatorDisks[1];
      selectedDisk.SetSelected();
      checkButton.OnCompletedPuzzle += PuzzleCompletedHandler;
      checkButton.OnFailPuzzle += PuzzleFailHandler;
                 

      // GameObject.Find returns null when no active object has that name, and the following
      // GetComponent call would then throw.
      var disk0 = GameObject.Find("Puzzle_Wheel_Wheel0");
      rotatorDisk0 = disk0.GetComponent<RotatorDisk>();
      var disk1 = GameObject.Find("Puzzle_Wheel_Wheel1");                 
      rotatorDisk1 = disk1.GetComponent<RotatorDisk>();
      var disk2 = GameObject.Find("Puzzle_Wheel_Wheel2");                        
      rotatorDisk2 = disk2.GetComponent<RotatorDisk>();  


      var checkButtonSelect = GameObject.Find("Puzzle_Wheel_Handle");                   
      checkButtonSelector = checkButtonSelect.GetComponent<CheckButton>();
    }

    public override void OnUpdate()
    {
      // All elements animate every frame, selected or not, so a disk keeps turning after the
      // selection leaves it.
      for (var i = 0; i < rotatorDisks.Count; i++)
      {
        rotatorDisks[i].OnUpdate();
      }

      base.OnUpdate();

      if (selectedDisk != null)
      {
        selectedDisk.SelectedUpdate(rotateDiskAudio, audioSource);
      }
      
      var index = rotatorDisks.IndexOf(selectedDisk);
      var next = index + 1;
      var previous = index - 1;

      // Down advances unless the last element is selected, and up goes back unless index 1 is
      // selected, so navigation stays within indices 1 to Count - 1. Both moves are held off while
      // elements 1 to 3 are busy, which requires at least four entries in the list. Example with
      // four entries: from 1, down selects 2; from 3, down does nothing.
      if (index != rotatorDisks.Count - 1 && PuzzleInput.IsLimitedPuzzleDown() && !rotatorDisks[1].IsBusy && !rotatorDisks[2].IsBusy && !rotatorDisks[3].IsBusy)
      {
        selectedDisk.UnsetSelected();
        selectedDisk = rotatorDisks[next];
        selectedDisk.SetSelected();

        PlayAudioClip(selectDiskAudio);
      }

      if (index != 1 && PuzzleInput.IsLimitedPuzzleUp() && !rotatorDisks[1].IsBusy && !rotatorDisks[2].IsBusy && !rotatorDisks[3].IsBusy)
      {
        selectedDisk.UnsetSelected();
        selectedDisk = rotatorDisks[previous];
        selectedDisk.SetSelected();

        PlayAudioClip(selectDiskAudio);
      }
    }

    public override void ExitPuzzle()
    {
      rotatorDisk0.UnsetSelected();      
      rotatorDisk1.UnsetSelected();      
      rotatorDisk2.UnsetSelected();
      checkButtonSelector.UnsetSelected();

      base.ExitPuzzle();
      checkButton.OnCompletedPuzzle -= PuzzleCompletedHandler;
      checkButton.OnFailPuzzle -= PuzzleFailHandler;
    }

    private void PuzzleCompletedHandler(object sender, EventArgs e)
    {
      SetCompleted();
      PlayAudioClip(checkPuzzleCompleteAudio);
    }

    /// <summary>
    /// The optional command runs before the fail sound; the puzzle is not marked completed, so it
    /// stays open.
    /// </summary>
    private void PuzzleFailHandler(object sender, EventArgs e)
    {
      if (onPuzzleFailCommandBehaviour != null)
      {
        onPuzzleFailCommandBehaviour.Execute();
      }

      PlayAudioClip(checkPuzzleFailAudio);
    }

    private void PlayAudioClip(AudioClip clip)
    {
      if (audioSource != null && clip != null)
      {
        audioSource.PlayOneShot(clip);
      }
    }

    /// <summary>
    /// Unlike PlayAudioClip, this replaces the source's clip and starts only when nothing is
    /// playing, so it never cuts off or overlaps a sound.
    /// </summary>
    private void SetPlayClip(AudioClip clip)
    {
      if (audioSource != null && clip != null && !audioSource.isPlaying)
      {
        audioSource.clip = clip;
        audioSource.Play();
      }
    }
  }
}
