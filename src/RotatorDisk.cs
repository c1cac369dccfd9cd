/*
 * A selectable wheel that turns about Y between three positions 120 degrees apart, tracked by
 * DiskStatus. The puzzle calls OnUpdate every frame to advance any running turn, and calls
 * SelectedUpdate while the disk is selected, which maps right and left input to turns with a
 * sound. Setting isIncorrect makes the next OnUpdate turn the disk back to the rotation and state
 * recorded in Start.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class RotatorDisk : RotatorSelectable
{
    public enum DISK_STATE
    {
        FIRST,
        SECOND,
        THIRD
    }

    public override bool IsRotating { get; set; }

    /// <summary>
    /// Starts at 1 so that no turn is animated until RotateRight, RotateLeft or RotateIncorrect
    /// sets it to 0.
    /// </summary>
    private float currentProgress = 1f;
    private Quaternion startPosition;
    private Quaternion targetPosition;

    public bool isIncorrect;

    private Quaternion DiskRotationStart;
    private DISK_STATE DiskStatusStart;

    public Material HighlightMat;
    [FormerlySerializedAs("renderer")] public Renderer myRenderer;
    public Material StandardMat;

    public DISK_STATE DiskStatus;

    public void Start()
    {
        // The initial state is reapplied as rotation: SECOND gives 120 degrees and THIRD 240. The
        // renderer is taken from this object, replacing any inspector value.
        DiskStatusStart = DiskStatus;    
        myRenderer = GetComponent<Renderer>();
        transform.localRotation = Quaternion.Euler(new Vector3(0, 120 * (int)DiskStatus, 0));
        DiskRotationStart = transform.rotation;
    }

    public override bool IsBusy { get { return IsRotating; } }

    public void RotateRight()
    {
        if (!IsRotating)
        {                       
            // Both branches turn by the same +120 degrees and differ only in the state, which
            // wraps from THIRD back to FIRST, so the wheel keeps turning one way.
            if (DiskStatus < DISK_STATE.THIRD)
            {
                currentProgress = 0f;
                startPosition = transform.rotation;
                // The target is built from the current world rotation, so turns accumulate from
                // wherever the wheel is.
                targetPosition = Quaternion.Euler(startPosition.eulerAngles + new Vector3(0, 120f, 0));
                this.DiskStatus = this.DiskStatus + 1;
            }
            else
            {
                currentProgress = 0f;
                startPosition = transform.rotation;
                targetPosition = Quaternion.Euler(startPosition.eulerAngles + new Vector3(0, 120f, 0));
                this.DiskStatus = DISK_STATE.FIRST;
            }      
        }
        
    }

    public void RotateLeft()
    {
        if (!IsRotating)
        {
            // Mirror of RotateRight: turns by -120 degrees and wraps FIRST to THIRD.
            if (DiskStatus > DISK_STATE.FIRST)
            {
                currentProgress = 0f;
                startPosition = transform.rotation;
                targetPosition = Quaternion.Euler(startPosition.eulerAngles + new Vector3(0, -120, 0));
                this.DiskStatus = this.DiskStatus - 1;
            }
            else
            {
                currentProgress = 0f;
                startPosition = transform.rotation;
                targetPosition = Quaternion.Euler(startPosition.eulerAngles + new Vector3(0, -120, 0));
                this.DiskStatus = DISK_STATE.THIRD;
            }
            
        }
    }

    public override void SetSelected()
    {
        myRenderer.material = HighlightMat;
    }

    public override void UnsetSelected()
    {
        myRenderer.material = StandardMat;
    }

    public void RotateIncorrect()
    {
        if (!IsRotating)
        {
            currentProgress = 0f;
            startPosition = transform.rotation;
            targetPosition = DiskRotationStart;
            DiskStatus = DiskStatusStart;            
        }        
    }

    public override void OnUpdate()
    {
        if (currentProgress < 1f)
        {
            // A turn lasts 1.5 seconds; at 60 frames per second each frame adds about 0.011.
            // Mathf.Min with one value returns it unchanged, and Quaternion.Slerp clamps progress
            // to 1.
            currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 1.5f);
            transform.rotation = Quaternion.Slerp(startPosition, targetPosition, currentProgress);
            // IsRotating changes only here, so it stays false until the first animated frame after
            // a turn starts.
            IsRotating = true;

            if (currentProgress >= 1f)
            {
                IsRotating = false;
            }
        }

        if (isIncorrect)
        {
            RotateIncorrect();
            isIncorrect = false;
        }
    }

    public override void SelectedUpdate(AudioClip clip, AudioSource source)
    {
        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleRight())
        {
            // The sound plays only when a turn can start, matching the IsRotating check inside
            // RotateRight and RotateLeft.
            if (!IsRotating && source != null && clip != null)
            {
                source.PlayOneShot(clip);
            }

            RotateRight();
        }

        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleLeft())
        {
            if (!IsRotating && source != null && clip != null)
            {
                source.PlayOneShot(clip);
            }

            RotateLeft();
        }
    }
}
