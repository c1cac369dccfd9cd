/*
 * Abstract base for wire-puzzle connectors. DPPuzzle passes itself in through SetPuzzle, toggles
 * each connector's highlight, calls SelectedUpdate every frame on the selected one, and unnails
 * all of them on exit.
 */
using System;
using UnityEngine;

public abstract class DPConnectorSelectable : MonoBehaviour
{
    public abstract event EventHandler<EventArgs> PuzzleCompleted;

    /// <summary>
    /// DPPuzzle moves the selection to the connector returned for the pressed direction; null
    /// leaves the selection where it is.
    /// </summary>
    public abstract DPConnectorSelectable LeftArr { get; }
    public abstract DPConnectorSelectable RightArr { get; }
    public abstract DPConnectorSelectable UpArr { get; }
    public abstract DPConnectorSelectable DownArr { get; }

    public abstract void SelectedUpdate();
    public abstract void SetPuzzle(DPPuzzle dpPuzzle);
    public abstract void SetSelected();
    public abstract void UnsetSelected();

    public abstract void Nail();
    public abstract void Unnail();
}
