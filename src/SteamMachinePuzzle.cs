/*
 * Runs the steam valve puzzle. The player steps a selection along a list of buttons and presses
 * them to add their values to a meter, aiming for targetValue. Entering selects the first button,
 * subscribes to the meter's outofBorder event and resets the meter to startValue. Each update
 * first checks for completion, then handles left and right moves, then gives the selected button a
 * positive or negative clip. When the meter goes past its range, outofBorderHandler clears the
 * selection, plays the fail clip and exits.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Dravotec.AV_Origin;



public class SteamMachinePuzzle : Puzzle
{
    private readonly List<SteamMachineBtList> Buttons;
    public SteamMachineMeter steamMachineMeter;
    SteamMachineBtList selectedButton;
    int targetValue;
    int startValue;

    
    //audio
    AudioClip selectedButtonAudio;
    AudioClip positiveButtonAudio;
    AudioClip negativeButtonAudio;
    AudioClip puzzleFailedAudio;
    AudioClip puzzleCompletedAudio;
    AudioSource audioSource;

    //constructor
    public SteamMachinePuzzle(string puzzleID, List<SteamMachineBtList> Buttons, SteamMachineMeter steamMachineMeter, Transform solutionMeter, int targetValue, int startValue, AudioClip selectedButtonAudio, AudioClip positiveButtonAudio, AudioClip negativeButtonAudio, AudioClip puzzleFailedAudio, AudioClip puzzleCompletedAudio, AudioSource audioSource)
        : base(puzzleID)
    {
        this.Buttons = Buttons;
        this.steamMachineMeter = steamMachineMeter;
        this.targetValue = targetValue;
        this.startValue = startValue;
        // Uses the same formula as SteamMachineMeter, so this needle marks where the meter must
        // end. For example, a target of 30 gives -15°.
        solutionMeter.transform.localEulerAngles = new Vector3((targetValue - 25) * -3, 0, 0);

        this.selectedButtonAudio = selectedButtonAudio;
        this.positiveButtonAudio = positiveButtonAudio;
        this.negativeButtonAudio = negativeButtonAudio;
        this.puzzleFailedAudio = puzzleFailedAudio;
        this.puzzleCompletedAudio = puzzleCompletedAudio;
        this.audioSource = audioSource;
    }

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();
        // Buttons must not be empty, because element 0 is selected straight away.
        selectedButton = Buttons[0];
        selectedButton.SetSelected();
        // Removed again on exit, so the subscription lasts only while the puzzle is entered.
        steamMachineMeter.outofBorder += outofBorderHandler;
        steamMachineMeter.SetValue(startValue);
    }

    public override void OnUpdate()
    {
        CheckCompleted();

        base.OnUpdate();

        // index is read once before either move, and the left and right checks each compare
        // against it.
        int index = Buttons.IndexOf(selectedButton);
        int i_plus = index + 1;
        int i_min = index - 1;

        if (index != 0)
        {
            if (PuzzleInput.IsLimitedPuzzleLeft())
            {
                selectedButton.UnsetSelected();
                selectedButton = Buttons[i_min];
                selectedButton.SetSelected();
                PlayAudioClip(selectedButtonAudio);
            }
        }
        if (index != Buttons.Count - 1)
        {
            if (PuzzleInput.IsLimitedPuzzleRight())
            {
                selectedButton.UnsetSelected();
                selectedButton = Buttons[i_plus];
                selectedButton.SetSelected();
                PlayAudioClip(selectedButtonAudio);
            }
        }

        if (selectedButton != null)
        {
            // The cast assumes every listed button is a SteamMachineButton. A value of 0 gets the
            // negative clip.
            if(((SteamMachineButton)selectedButton).buttonValue > 0)
            {
                selectedButton.SelectedUpdate(positiveButtonAudio, audioSource);
            }
            else
            {
                selectedButton.SelectedUpdate(negativeButtonAudio, audioSource);
            }
        }
    }

    void CheckCompleted()
    {
        // Requiring !IsRotating makes completion wait until the needle has finished its move, not
        // just until the value matches.
        if (steamMachineMeter.MeterValue == targetValue && !steamMachineMeter.IsRotating)
        {
            PlayAudioClip(puzzleCompletedAudio);
            SetCompleted();
        }
    }

    private void outofBorderHandler(object sender, System.EventArgs e)
    {
        if (selectedButton != null)
        {
            selectedButton.UnsetSelected();
        }
        // Set to null so OnUpdate skips SelectedUpdate.
        selectedButton = null;
        PlayAudioClip(puzzleFailedAudio);
        // ExitPuzzle removes this handler while the event is still being raised, which does not
        // affect the call already running.
        ExitPuzzle();
    }

    public override void ExitPuzzle()
    {
        // Runs on every exit path, including failure, so the meter never keeps a handler for a
        // puzzle that has been left.
        steamMachineMeter.outofBorder -= outofBorderHandler;
        steamMachineMeter.Stop();
        base.ExitPuzzle();
    }

    /// <summary>
    /// Either the clip or the source may be unset, and then nothing plays.
    /// </summary>
    void PlayAudioClip(AudioClip clip)
    {
        if (audioSource != null && clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
