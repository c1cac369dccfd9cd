/*
 * A pull handle for the pipe puzzle. On the alternate interact input, and only when no entry in
 * pipes reports isRotating, it raises OnRotatePipeOrPullHandle and runs a fixed cycle. The handle
 * swings 40 degrees on local z in 0.2 seconds, swings back in 0.9 seconds, waits three seconds in
 * a coroutine, then raises OnTimerPassed. Rotating stays true for the whole cycle, so further
 * pulls are ignored. Its pipe members return null, false or 0 and its selection hooks do nothing,
 * so it satisfies DynamitePipeSelectable without behaving as a pipe.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DyanmitePipeHandle : DynamitePipeSelectable {

    float timePassed = 0;
    /// <summary>
    /// Starting at 1 keeps the animation block idle until a pull resets it to 0.
    /// </summary>
    float currentProgress = 1f;
    bool isGoingUp = false;
    bool isGoingDown = false;
    bool Rotating = false;

    Quaternion startPos;
    Quaternion targetPos;

    public List<DynamitePipeSelectable> pipes;
    void Update()
    {
        timePassed += Time.deltaTime;

        if (Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteractAlt() && !Rotating)
        {
            // Check that no pipe is turning
            bool isPipeRotating = true;
            for (int i = 0; i < pipes.Count; i++)
            {
                if (pipes[i].isRotating)
                {
                    isPipeRotating = false;
                    break;
                }
            }

            // The flag is true only when no pipe reported isRotating. A rotating pipe clears it,
            // and the pull is ignored.
            if (isPipeRotating)
            {
                startPos = transform.localRotation;
                // Both targets are relative to the current rotation, so the down and up swings
                // cancel out and the handle returns to where it started.
                targetPos = Quaternion.Euler(startPos.eulerAngles + new Vector3(0, 0, 40));
                isGoingDown = true;
                Rotating = true;
                currentProgress = 0;
                EventHelper.RaiseEvent(this, OnRotatePipeOrPullHandle, System.EventArgs.Empty);
            }
        }

        if (currentProgress < 1)
        {
            // Progress grows by 1/0.2 per second going down and 1/0.9 going up. At 60 fps, the
            // down swing adds about 0.083 per frame and ends after about 12 frames.
            if (isGoingDown) currentProgress += Time.deltaTime / 0.2f;
            else currentProgress += Time.deltaTime / 0.9f;
            // Slerp clamps its factor, so overshooting 1 on the last frame lands exactly on the
            // target.
            transform.localRotation = Quaternion.Slerp(startPos, targetPos, currentProgress);

            if (currentProgress >= 1f && !isGoingUp)
            {
                isGoingDown = false;
                isGoingUp = true;
                currentProgress = 0;
                startPos = transform.localRotation;
                targetPos = Quaternion.Euler(startPos.eulerAngles + new Vector3(0, 0, -40));
            }
            else if (currentProgress >= 1f && isGoingUp)
            {
                // This runs once, because progress is now at least 1 and the block is skipped
                // until the next pull.
                StartTimer();
            }
        }
    }

    public void StartTimer()
    {
        StartCoroutine(TimerRoutine());
    }

    IEnumerator TimerRoutine()
    {
        yield return new WaitForSeconds(3f);
        isGoingUp = false;
        // The cycle ends here, and the handle can accept another pull.
        Rotating = false;
        EventHelper.RaiseEvent(this, OnTimerPassed, System.EventArgs.Empty);
    }

    public override event EventHandler<object, System.EventArgs> OnRotatePipeOrPullHandle;


    public override event EventHandler<object, System.EventArgs> OnTimerPassed;


    public override bool isRotating { get { return Rotating;} set { Rotating = value; } }


    public override void OnUpdate()
    {
        
    }

    public override void SelectedUpdate()
    {
        
    }

    public override void SetSelected()
    {
        
    }

    public override void UnsetSelected()
    {
        
    }

    public override void OnPuzzleStart()
    {
        
    }

    public override void RefreshConnection()
    {
        
    }

    public override bool isRotatable
    {
        get {return false;}
    }

    public override int PipeState
    {
        get { return 0; }
    }

    public override bool isFourway
    {
        get { return false; }
    }

    public override bool isTwoway
    {
        get { return false; }
    }

    public override bool isConnectedToMain
    {
        get { return false; }
        set { }
    }

    public override DynamitePipeSelectable AbovePipe
    {
        get { return null; }
    }

    public override DynamitePipeSelectable BelowPipe
    {
        get { return null;}
    }

    public override DynamitePipeSelectable LeftPipe
    {
        get { return null; }
    }

    public override DynamitePipeSelectable RightPipe
    {
        get { return null; }
    }

    public override List<int> OpenEnds
    {
        get { return null; }
        set { }
    }

    public override DynamitePipeParticles Particles
    {
        get { return null; }
    }

}
