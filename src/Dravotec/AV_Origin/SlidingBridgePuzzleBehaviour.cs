/*
 * Scene wrapper for SlidingBridgePuzzle. GetPuzzle builds the puzzle from the serialized sections
 * and hooks its selection and activation events to one-shot clips, and OnDestroy unhooks them.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
  public class SlidingBridgePuzzleBehaviour : ChangeCameraPuzzleBehaviour {
    [SerializeField]
    private SlidingBridgePuzzleBridgeSection[] _bridgeSections;

    [SerializeField]
    [Header("Audio")]
    private AudioClip selectBridgeAudio;

    [SerializeField]
    private AudioClip activateBridgeAudio;

    [SerializeField]
    private AudioSource audioSource;

    private SlidingBridgePuzzle puzzle;

    protected override IPuzzle GetPuzzle() {
      puzzle = new SlidingBridgePuzzle(UniquePuzzleID, _bridgeSections);

      puzzle.OnBridgeSelected += HandleOnBridgeSelected;
      puzzle.OnBridgeActivated += HandleOnBridgeActivated;

      return puzzle;
    }

    /// <summary>
    /// Assumes GetPuzzle has run, since puzzle is assigned only there.
    /// </summary>
    protected override void OnDestroy() {
      base.OnDestroy();

      puzzle.OnBridgeSelected -= HandleOnBridgeSelected;
      puzzle.OnBridgeActivated -= HandleOnBridgeActivated;
    }

    /// <summary>
    /// Skips silently when the source or clip is unset.
    /// </summary>
    private void PlayAudioClip(AudioClip clip) {
      if (audioSource != null && clip != null) {
        audioSource.PlayOneShot(clip);
      }
    }

    /// <summary>
    /// Raised only when the selection actually moved, so presses at the ends or against broken
    /// sections stay silent.
    /// </summary>
    void HandleOnBridgeSelected(object sender, System.EventArgs e) {
      PlayAudioClip(selectBridgeAudio);
    }

    void HandleOnBridgeActivated(object sender, System.EventArgs e) {
      PlayAudioClip(activateBridgeAudio);
    }
  }
}
