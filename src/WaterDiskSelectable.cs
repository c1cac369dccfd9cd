/*
 * Abstract contract the water-disk puzzle drives: selection highlighting, per-frame and
 * selected-only updates, step commands, completion and stacking index, plus events for rotation
 * start, rotation stop and a request to pass selection on.
 */
using System;
using UnityEngine;
public abstract class WaterDiskSelectable : MonoBehaviour {
  public abstract event EventHandler<EventArgs> RotateSelectNext;
  public abstract event EventHandler<EventArgs> OnStartRotatingEvent;
  public abstract event EventHandler<EventArgs> OnStopRotatingEvent;
  public abstract bool IsCorrect { get; }
  public abstract bool IsBusy { get; }

  public abstract void OnUpdate();
  public abstract void SetSelected();
  public abstract void UnsetSelected();
  public abstract void SelectedUpdate();
  public abstract void RotationCommand();
  public abstract void SetCompleted();
  public abstract void SetDiskIndex(int index);
}
