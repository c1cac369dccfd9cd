/*
 * Scene wrapper that passes its inspector-assigned disks, check button, clips, audio source and
 * fail command straight into a new RotatorDiskPuzzle. It subscribes to nothing, because that
 * puzzle plays its own audio.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin {
  public class RotatorDiskPuzzleBehaviour : ChangeCameraPuzzleBehaviour
  {
    [Header("RotatingDisksPuzzle Settings")]
    public List<RotatorSelectable> rotatorDisks;
    public CheckButton checkButton;

    [Header("Audio")]
    [SerializeField]
    private AudioClip selectDiskAudio;
    [SerializeField]
    private AudioClip rotateDiskAudio;
  
    [SerializeField]
    private AudioClip checkPuzzleFailAudio;
    [SerializeField]
    private AudioClip checkPuzzleCompleteAudio;

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private CommandBehaviour OnPuzzleFailCommandBehaviour;

    protected override IPuzzle GetPuzzle()
    {
      // Argument order follows the constructor, where the fail command comes before the completion
      // clip.
      return new RotatorDiskPuzzle(UniquePuzzleID, rotatorDisks, checkButton, selectDiskAudio, rotateDiskAudio, checkPuzzleFailAudio,
        OnPuzzleFailCommandBehaviour, checkPuzzleCompleteAudio, audioSource);
    }
  }
}
