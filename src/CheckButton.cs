/*
 * Runs a press button that checks three rotating disks against expected values. A limited interact
 * press starts a short move up and then down. On that press, if any Ans field differs from its
 * disk's DiskStatus, OnFailPuzzle is raised at once. When the downward move ends, AnimFinished
 * either sets all three Correct flags or marks every disk incorrect. OnUpdate then raises
 * OnCompletedPuzzle on each call while the flags stay set, and a new press is accepted only when
 * neither movement flag is set.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using Dravotec.AV_Origin;

/// <summary>
/// The Check-Button of the RotatingPuzzle. Checks if the chosen combination is correct and can alsoo fail if the combination isnt the right one.
/// </summary>
public class CheckButton : RotatorSelectable
{
    //PublicAttributes
    public int Ans0;

    /// <summary>
    /// Each expected value is compared with its disk's DiskStatus cast to int; Ans0 keeps the int
    /// default of 0.
    /// </summary>
    public int Ans1 = 1;
    public int Ans2 = 2;
    private bool Correct0 = false;
    private bool Correct1 = false;
    private bool Correct2 = false;
    [SerializeField]
    private RotatorDisk rotatorDisk0;
    [SerializeField]
    private RotatorDisk rotatorDisk1;
    [SerializeField]
    private RotatorDisk rotatorDisk2;
    /// <summary>
    /// Both progress values start at 1, so neither movement branch runs until a press resets
    /// currentProgress to 0.
    /// </summary>
    private float currentProgress = 1f;
    private float currentProgressDown = 1f;
    
    private Vector3 startPosition;
    private Vector3 targetPosition;

    public bool isMovingUp = false;
    public bool isMovingDown = false;

    public Material HighlightMat;
    [FormerlySerializedAs("renderer")]
    public Renderer myRenderer;
    public Material StandardMat;


    public event EventHandler<EventArgs> OnCompletedPuzzle;

    public event EventHandler<EventArgs> OnFailPuzzle;

    public override bool IsRotating
    {
        get; set;
    }

    public override bool IsBusy
    {
        get { return false; }
    }

    void Start()
    {
        myRenderer = GetComponent<Renderer>();
    }

    public override void OnUpdate()
    {
        if (Correct0 && Correct1 && Correct2)
        {
            EventHelper.RaiseEvent(this, OnCompletedPuzzle, EventArgs.Empty);
        }

        if (isMovingUp && currentProgress < 1f)
        {
            // Progress grows by deltaTime / 0.3, so the 0.1 unit rise takes about 0.3 seconds;
            // Vector3.Lerp clamps its t to 0..1, so a step past 1 still lands exactly on
            // targetPosition.
            currentProgress = Mathf.Min(currentProgress + (Time.deltaTime / 0.3f));
            transform.position = Vector3.Lerp(startPosition, targetPosition, currentProgress);
            IsRotating = true;

            // Toggle between forward and backward lerping when we reach the end.
            if (currentProgress >= 1f)
            {
                // The descent starts where the rise ended and goes back down 0.1 units, returning
                // the button to its rest height.
                currentProgressDown = 0;
                startPosition = transform.position;
                targetPosition = startPosition + new Vector3(0f, -0.1f, 0f);
                isMovingDown = true;
                isMovingUp = false;
            }
        }
        else if (isMovingDown && currentProgressDown < 1f)
        {
            // At deltaTime / 0.7 the descent takes about 0.7 seconds, more than twice as long as
            // the rise.
            currentProgressDown = Mathf.Min(currentProgressDown + (Time.deltaTime / 0.7f));
            transform.position = Vector3.Lerp(startPosition, targetPosition, currentProgressDown);
            IsRotating = true;

            // Toggle between forward and backward lerping when we reach the end.
            if (currentProgressDown >= 1f)
            {
                IsRotating = false;
                isMovingDown = false;
                // The answer is judged only after the full up-and-down motion, so disks are
                // flagged incorrect at this point rather than on the press frame.
                AnimFinished();
            }

        }
        // Presses during either movement are ignored; the fail event below fires on the press
        // frame, about a second before AnimFinished runs.
        if (PuzzleInput.IsLimitedPuzzleInteract() && !isMovingDown && !isMovingUp)
        {
            currentProgress = 0;
            startPosition = transform.position;
            targetPosition = startPosition + new Vector3(0f, 0.1f, 0f);
            isMovingUp = true;

            if (Ans0 != (int)rotatorDisk0.DiskStatus || Ans1 != (int)rotatorDisk1.DiskStatus || Ans2 != (int)rotatorDisk2.DiskStatus)
            {
                EventHelper.RaiseEvent(this, OnFailPuzzle, EventArgs.Empty);
            }
        }



    }
    /// <summary>
    /// Is called when CheckButton is selected and changes its Material
    /// </summary>
    public override void SetSelected()
    {
        myRenderer.material = HighlightMat;
    }
    /// <summary>
    /// Is called when CheckButton is deselected and changes its Material
    /// </summary>
    public override void UnsetSelected()
    {
        myRenderer.material = StandardMat;
    }

    public override void SelectedUpdate(AudioClip clip, AudioSource source)
    {


    }

    public void AnimFinished()
    {
        // One wrong disk is enough to flag all three disks incorrect and clear all three flags
        // together.
        if (Ans0 == (int)rotatorDisk0.DiskStatus && Ans1 == (int)rotatorDisk1.DiskStatus && Ans2 == (int)rotatorDisk2.DiskStatus)
        {
            Correct0 = true;
            Correct1 = true;
            Correct2 = true;
        }
        else
        {
            rotatorDisk0.isIncorrect = true;
            Correct0 = false;
            rotatorDisk1.isIncorrect = true;
            Correct1 = false;
            rotatorDisk2.isIncorrect = true;
            Correct2 = false;
        }
    }
}
