/*
 * Contract the cave door puzzle uses for each grid cell: lock-in state, busy and changed flags,
 * the value summed in line checks, whether it can be selected, and per-frame and selection hooks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// For use inside the CaveDoorPuzzle only
/// </summary>
public abstract class CaveDoorSelectable : MonoBehaviour
{
    public abstract bool ConfirmedSelected { get; set; }
    public abstract bool IsBusy { get; }
    public abstract bool WasChanged { get; }
    public abstract int Value { get; }
    public abstract bool isRotatable { get; }
    public virtual event EventHandler<object, EventArgs> OnDigitAltered;

    public abstract void OnUpdate();
    public abstract void SetSelected();
    public abstract void UnsetSelected();

    public abstract void SelectedUpdate();
}
