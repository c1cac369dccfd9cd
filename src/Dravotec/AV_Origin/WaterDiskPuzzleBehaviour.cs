/*
 * Builds the water-disk puzzle from the inspector's disk list and turns its events into sound:
 * one-shot clips for selection changes and completion, and a looping rotation clip that plays
 * while any disk is rotating.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Dravotec.AV_Origin {
  public class WaterDiskPuzzleBehaviour : ChangeCameraPuzzleBehaviour {

    [HeaderAttribute("Waterdisks Puzzle Settings")]
    public List<WaterDiskSelectable> waterDisks;

    [HeaderAttribute("Audio")]
    [SerializeField] AudioClip selectDiskAudio;
    [SerializeField] AudioClip rotateSelectedAudio;
    [SerializeField] AudioClip puzzleCompleteAudio;
    [SerializeField] AudioSource audioSource;

    WaterDiskPuzzle puzzle;

    protected override IPuzzle GetPuzzle() {
      puzzle = new WaterDiskPuzzle(UniquePuzzleID, waterDisks);
      puzzle.OnSelectDisk += HandleOnSelectDisk;
      puzzle.OnRotationStateChanged += HandleOnRotationStateChanged;
      puzzle.OnPuzzleComplete += HandleOnPuzzleComplete;

      // Sets the source to loop the rotation clip, so Play and Stop alone switch the continuous
      // sound; one-shot clips still play over it.
      if(audioSource != null && rotateSelectedAudio != null) {
        audioSource.playOnAwake = false;
        audioSource.clip = rotateSelectedAudio;
        audioSource.loop = true;
      }
      return puzzle;
    }

    /// <summary>
    /// Unhooks the handlers added in GetPuzzle.
    /// </summary>
    protected override void OnDestroy() {
      base.OnDestroy();
      puzzle.OnSelectDisk -= HandleOnSelectDisk;
      puzzle.OnRotationStateChanged -= HandleOnRotationStateChanged;
      puzzle.OnPuzzleComplete -= HandleOnPuzzleComplete;
    }

    void PlayAudioClip(AudioClip clip) {
      if(audioSource != null && clip != null) {
        audioSource.PlayOneShot(clip);
      }
    }

    void HandleOnSelectDisk(object sender, EventArgs e) {
      PlayAudioClip(selectDiskAudio);
    }

    /// <summary>
    /// Fires on each single disk start or stop, so the puzzle-wide IsRotating decides, and the loop
    /// keeps going while another disk is still busy.
    /// </summary>
    void HandleOnRotationStateChanged(object sender, EventArgs e) {
      if(audioSource != null && rotateSelectedAudio != null) {
        if(puzzle.IsRotating && !audioSource.isPlaying) {
          audioSource.Play();
        } else if(!puzzle.IsRotating && audioSource.isPlaying) {
          audioSource.Stop();
        }
      }
    }

    void HandleOnPuzzleComplete(object sender, EventArgs e) {
      PlayAudioClip(puzzleCompleteAudio);
    }
  }
}
