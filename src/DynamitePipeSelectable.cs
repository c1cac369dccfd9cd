/*
 * Abstract contract for pipes, cogs and the handle of the pipe puzzle. The puzzle calls
 * OnPuzzleStart on construction, OnUpdate and SelectedUpdate each frame, and RefreshConnection for
 * the connection fill. It compares neighbours through OpenEnds, indexed top, right, bottom, left,
 * where 1 means open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class DynamitePipeSelectable : MonoBehaviour
{
    public abstract event EventHandler<object, EventArgs> OnRotatePipeOrPullHandle;
    public abstract event EventHandler<object, EventArgs> OnTimerPassed;

    public abstract bool isRotatable { get; }
    public abstract bool isRotating { get; set; }
    public abstract int PipeState { get; }
    public abstract bool isFourway { get; }
    public abstract bool isTwoway { get; }
    public abstract bool isConnectedToMain { get; set; }
    public abstract DynamitePipeSelectable LeftPipe { get; }
    public abstract DynamitePipeSelectable RightPipe { get; }
    public abstract DynamitePipeSelectable AbovePipe { get; }
    public abstract DynamitePipeSelectable BelowPipe { get; }
    public abstract List<int> OpenEnds { get; set; }

    public abstract DynamitePipeParticles  Particles { get; }

    public abstract void OnUpdate();
    public abstract void SelectedUpdate();
    public abstract void SetSelected();
    public abstract void UnsetSelected();
    public abstract void OnPuzzleStart();
    public abstract void RefreshConnection();
}
