/*
 * Runs the dynamite mixer puzzle. Left and right input move a highlight along the selectables
 * array, interact activates the highlighted item, and every selectable gets OnUpdate each frame so
 * its animation advances. Movement and activation are blocked while the highlighted item is busy.
 * Completion comes through the solution checker's validation event: when it fires, every
 * selectable must report IsCorrect, or the fail sound plays. EnterPuzzle highlights index 0 and
 * subscribes to the events, and ExitPuzzle clears the highlight and unsubscribes.
 */
using System;

using UnityEngine;

namespace Dravotec.AV_Origin
{
public class DynamiteMixerPuzzle : Puzzle
{
    readonly IDynamiteMixerSelectable[] _selectables;
    readonly DynamiteMixerSolutionChecker _solutionChecker;

    UnityEngine.AudioClip selectContainerAudio;
    UnityEngine.AudioClip turnContainerAudio;
    UnityEngine.AudioClip useHandlePuzzleFailAudio;
    UnityEngine.AudioClip useHandlePuzzleCompleteAudio;
    UnityEngine.AudioSource audioSource;

    /// <summary>
    /// A value of -1 means nothing is highlighted. HasSelectedItem treats any out-of-range value
    /// the same way.
    /// </summary>
    int _selectedIndex = -1;


    public DynamiteMixerPuzzle(string puzzleID, IDynamiteMixerSelectable[] selectables, DynamiteMixerSolutionChecker solutionChecker,
                               AudioClip selectContainerAudio, AudioClip turnContainerAudio, AudioClip useHandlePuzzleFailAudio, AudioClip useHandlePuzzleCompleteAudio, AudioSource audioSource)
        :
        base(puzzleID)
    {
        // An empty array is rejected with the same exception as a null one.
        if (selectables == null || selectables.Length == 0) throw new ArgumentNullException("selectables");
        if (solutionChecker == null) throw new ArgumentNullException("solutionChecker");

        _selectables = selectables;
        _solutionChecker = solutionChecker;
        this.selectContainerAudio = selectContainerAudio;
        this.turnContainerAudio = turnContainerAudio;
        this.useHandlePuzzleFailAudio = useHandlePuzzleFailAudio;
        this.useHandlePuzzleCompleteAudio = useHandlePuzzleCompleteAudio;
        this.audioSource = audioSource;
    }

    public bool HasSelectedItem
    {
        get { return _selectedIndex >= 0 && _selectedIndex < _selectables.Length; }
    }

    /// <summary>
    /// There is no bounds check here, so callers test HasSelectedItem first.
    /// </summary>
    public IDynamiteMixerSelectable SelectedItem
    {
        get { return _selectables[_selectedIndex]; }
    }

    #region Puzzle Functions

    public override void EnterPuzzle()
    {
        base.EnterPuzzle();

        Select(0);

        _solutionChecker.OnValidateSolutionEvent += HandleValidateSolutionEvent;
        for (int i = 0; i < _selectables.Length; i++)
        {
            _selectables[i].OnBucketActivatedEvent += HandleOnBucketActivatedEvent;
        }
    }

    public override void ExitPuzzle()
    {
        base.ExitPuzzle();

        Select(-1);

        _solutionChecker.OnValidateSolutionEvent -= HandleValidateSolutionEvent;
        for (int i = 0; i < _selectables.Length; i++)
        {
            _selectables[i].OnBucketActivatedEvent -= HandleOnBucketActivatedEvent;
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();

        // process input
        UpdateInput();

        // update all selectables
        for (int i = 0; i < _selectables.Length; i++)
        {
            _selectables[i].OnUpdate();
        }
    }

    #endregion

    #region private

    void UpdateInput()
    {
        // Right wins over left in the same frame. Movement stops at either end of the array
        // instead of wrapping.
        if (PuzzleInput.IsLimitedPuzzleRight())
        {
            if (HasSelectedItem && !SelectedItem.IsBusy && _selectedIndex < _selectables.Length - 1)
            {
                Select(_selectedIndex + 1);
                PlayAudioClip(selectContainerAudio);
            }
        }
        else if (PuzzleInput.IsLimitedPuzzleLeft())
        {
            if (HasSelectedItem && !SelectedItem.IsBusy && _selectedIndex >= 1)
            {
                Select(_selectedIndex - 1);
                PlayAudioClip(selectContainerAudio);
            }
        }

        // This is checked after navigation, so a move and an activation in the same frame act on
        // the newly highlighted item.
        if ((PuzzleInput.IsLimitedPuzzleInteract()) 
            && HasSelectedItem 
            && !SelectedItem.IsBusy)
        {
            SelectedItem.Activate();
        }
    }

    void Select(int index)
    {
        // The old item is unhighlighted before the switch, so only the new index shows the
        // selected material. Select(-1) just clears the highlight.
        if (HasSelectedItem)
        {
            SelectedItem.SetSelected(false);
        }

        _selectedIndex = index;

        if (HasSelectedItem)
        {
            SelectedItem.SetSelected(true);
        }
    }

    void HandleValidateSolutionEvent(object sender, EventArgs e)
    {
        // verify all buckets are correctly set
        for (int i = 0; i < _selectables.Length; i++)
        {
            // The checker is also in the array but always reports IsCorrect, so the buckets decide
            // the outcome.
            if (!_selectables[i].IsCorrect)
            {
                PlayAudioClip(useHandlePuzzleFailAudio);
                
                return;
            }
        }

        PlayAudioClip(useHandlePuzzleCompleteAudio);
        SetCompleted();
    }

    /// <summary>
    /// Plays the turn sound for each bucket activation. The checker does not override this event
    /// and reports through its validation event instead.
    /// </summary>
    void HandleOnBucketActivatedEvent(object sender, EventArgs e)
    {
        PlayAudioClip(turnContainerAudio);
    }

    void PlayAudioClip(AudioClip clip)
    {
        // If the audio source or the clip is missing, playback is skipped.
        if (audioSource != null && clip != null)
        {
            audioSource.PlayOneShot(clip);
        }
    }
    #endregion
}
}
