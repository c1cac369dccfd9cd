/*
 * A cog attached to a pipe. It fills the pipe contract with inert members and only spins while its
 * parent pipe is turning. Its Update is Unity's own per-frame call, not the puzzle-driven
 * OnUpdate, which stays empty.
 */
using System;
using UnityEngine;

public class DynamitePipeCog : DynamitePipeSelectable
{
    public DynamitePipe ParentPipe;
    public bool RotatationDirection;

    private Quaternion startPos;
    private Quaternion targetPos;

    public override event EventHandler<object, System.EventArgs> OnRotatePipeOrPullHandle;
    public override event EventHandler<object, System.EventArgs> OnTimerPassed;

    public void Update()
    {
        // Each frame the cog slerps halfway toward 5 degrees past its current angle, about 2.5
        // degrees per frame. The total spin therefore depends on the frame count during the
        // parent's turn; true means positive z and false means negative z.
        if(ParentPipe.isRotating) 
        {
            startPos = transform.localRotation;

            if (RotatationDirection)
            {
                targetPos = Quaternion.Euler(startPos.eulerAngles + new Vector3(0, 0, 5));
            }
            else
            {
                targetPos = Quaternion.Euler(startPos.eulerAngles + new Vector3(0, 0, -5));
            }

            transform.localRotation = Quaternion.Slerp(startPos, targetPos, 0.5f);
        }

    }

    public override void SelectedUpdate() { }
    public override void UnsetSelected() { } //unhighlight
    public override void SetSelected() { } //green highlight
    public override void OnUpdate() { }
    public override void OnPuzzleStart() { }
    public override void RefreshConnection() { }

    /// <summary>
    /// isRotatable mirrors RotatationDirection; every other member returns false, 0 or null, and
    /// the setters discard what they are given.
    /// </summary>
    public override bool isRotatable => RotatationDirection;
    public override bool isRotating { get { return false; } set { } }
    public override int PipeState => 0;
    public override bool isFourway { get { return false; } }
    public override bool isTwoway { get { return false; } }
    public override bool isConnectedToMain { get { return false; } set { } }
    public override DynamitePipeSelectable AbovePipe { get { return null; } }
    public override DynamitePipeSelectable BelowPipe { get { return null; } }
    public override DynamitePipeSelectable LeftPipe { get { return null; } }
    public override DynamitePipeSelectable RightPipe { get { return null; } }
    public override System.Collections.Generic.List<int> OpenEnds { get { return null; } set { } }
    public override DynamitePipeParticles Particles => null;
}
