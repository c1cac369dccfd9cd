/*
 * Runs a puzzle over an ordered list of water disks: up and down input moves a selection
 * highlight, wrapping and skipping busy disks, and the selected disk starts its own rotation.
 * OnUpdate drives each disk's per-frame update and the selected disk's input. Once every disk
 * reports correct, it freezes them, waits 1.5 seconds and completes the puzzle. Disk start and
 * stop events are relayed as OnRotationStateChanged, and a disk's request to move on runs
 * RotateSelectNextHandler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace Dravotec.AV_Origin {
  public class WaterDiskPuzzle : Puzzle {

    private const float _waitTime = 1.5f;
    private readonly List<WaterDiskSelectable> waterDisks;
    private WaterDiskSelectable selectedwaterDisk;
    /// <summary>
    /// Index after the selected disk, stored each OnUpdate before input handling and read by
    /// RotateSelectNextHandler as the place to start searching.
    /// </summary>
    private int nextIDe;

    private bool _waitForCompleted = false;
    private float _waitTimer = 0.0f;

    public WaterDiskPuzzle(string puzzleID, List<WaterDiskSelectable> waterDisks) : base(puzzleID) {
      this.waterDisks = waterDisks;
      // Earlier disks get larger indices, so with three disks the stacking indices are 3, 2, 1 and
      // the first disk sits highest.
      for(int i = 0; i < waterDisks.Count; i++) {
        waterDisks[i].SetDiskIndex(waterDisks.Count - i);
      }
    }

    public override void EnterPuzzle() {
      base.EnterPuzzle();
      selectedwaterDisk = waterDisks[0];
      selectedwaterDisk.SetSelected();
      selectedwaterDisk.RotateSelectNext += RotateSelectNextHandler;
      // ExitPuzzle removes these same handlers, so each enter/exit pair leaves no extra
      // subscription behind.
      for(int i = 0; i < waterDisks.Count; i++) {
        waterDisks[i].OnStartRotatingEvent += RotationStatusChanged;
        waterDisks[i].OnStopRotatingEvent += RotationStatusChanged;
      }
    }

    public override void OnUpdate() {
      base.OnUpdate();

      // Once completion is pending, only the delay timer advances; input and disk updates are
      // skipped.
      if(_waitForCompleted) {
        UpdateWaitCompleted();
        return;
      }
      
      CheckCompletion();
      for(int i = 0; i < waterDisks.Count; i++) {
        waterDisks[i].OnUpdate();
      }
      if(selectedwaterDisk != null) {
        selectedwaterDisk.SelectedUpdate();
      }

      // IndexOf returns -1 when nothing is selected, so the forward search then starts at 0 and
      // the backward one does not run.
      var selectedWheelId = waterDisks.IndexOf(selectedwaterDisk);
      var nextDiskId = selectedWheelId + 1;
      var previousDiskId = selectedWheelId - 1;
      nextIDe = nextDiskId;
      // RotateSelectNextHandler clears the selection when no disk is free; this refills it with
      // the first non-busy disk.
      if(selectedwaterDisk == null) {
        for(int i = 0; i < waterDisks.Count; i++) {
          if(!waterDisks[i].IsBusy) {
            SelectDisk(i);
            break;
          }
        }
      }

      if(PuzzleInput.IsLimitedPuzzleDown()) {
        bool jumped = true;
        for(int i = nextDiskId; i < waterDisks.Count; i++) {
          if(!waterDisks[i].IsBusy) {
            if(selectedwaterDisk != waterDisks[i]) {
              EventHelper.RaiseEvent(this, OnSelectDisk, EventArgs.Empty);
            }
            SelectDisk(i);
            jumped = false;
            break;
          }
        }

        // No free disk after the selected one, so the search wraps from the start.
        if(jumped) {
          for(int i = 0; i < waterDisks.Count; i++) {
            if(!waterDisks[i].IsBusy) {
              if(selectedwaterDisk != waterDisks[i]) {
                EventHelper.RaiseEvent(this, OnSelectDisk, EventArgs.Empty);
              }
              SelectDisk(i);
              break;
            }
          }
        }
      }

      if(PuzzleInput.IsLimitedPuzzleUp()) {
        bool jumped = true;
        for(int i = previousDiskId; i >= 0; i--) {
          if(!waterDisks[i].IsBusy) {
            if(selectedwaterDisk != waterDisks[i]) {
              EventHelper.RaiseEvent(this, OnSelectDisk, EventArgs.Empty);
            }
            SelectDisk(i);
            jumped = false;
            break;
          }
        }

        if(jumped) {
          for(int i = waterDisks.Count - 1; i >= 0; i--) {
            if(!waterDisks[i].IsBusy) {
              if(selectedwaterDisk != waterDisks[i]) {
                EventHelper.RaiseEvent(this, OnSelectDisk, EventArgs.Empty);
              }
              SelectDisk(i);
              break;
            }
          }
        }
      }
    }

    public event EventHandler<object, EventArgs> OnSelectDisk;
    public event EventHandler<object, EventArgs> OnRotationStateChanged;
    public event EventHandler<object, EventArgs> OnPuzzleComplete;

    public bool IsRotating {
      get {
        for(int i = 0; i < waterDisks.Count; i++) {
          if(waterDisks[i].IsBusy) {
            return true;
          }
        }
        return false;
      }
    }

    /// <summary>
    /// All disks must report correct in the same frame; then every disk is frozen through
    /// SetCompleted and the delayed completion begins.
    /// </summary>
    void CheckCompletion() {
      bool isComplete = true;
      for(int i = 0; i < waterDisks.Count; i++) {
        if(!waterDisks[i].IsCorrect) {
          isComplete = false;
        }
      }
      if(isComplete) {
        _waitForCompleted = true;
        for(int i = 0; i < waterDisks.Count; i++) {
          waterDisks[i].SetCompleted();
        }
      }
    }

    void UpdateWaitCompleted() {
      _waitTimer += Time.deltaTime;
      if(_waitTimer > _waitTime) {
        _waitForCompleted = false;
        SetCompleted();
        EventHelper.RaiseEvent(this, OnPuzzleComplete, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Runs when the selected disk has begun rotating. That disk is now busy, so selection moves to
    /// the next free disk from nextIDe, else to disk 0 if it is free, else it is dropped until
    /// OnUpdate finds a free disk.
    /// </summary>
    void RotateSelectNextHandler(object sender, EventArgs e) {
      bool succes = false;
      for(int i = nextIDe; i < waterDisks.Count; i++) {
        if(!waterDisks[i].IsBusy) {
          succes = true;
          SelectDisk(i);
          break;
        }
      }
      if(!succes) {
        if(!waterDisks[0].IsBusy) {
          SelectDisk(0);
        } else {
          if(selectedwaterDisk != null) {
            selectedwaterDisk.RotateSelectNext -= RotateSelectNextHandler;
            selectedwaterDisk.UnsetSelected();
          }
          selectedwaterDisk = null;
        }
      }
    }

    /// <summary>
    /// Exit is refused while completion is pending or any disk is still rotating.
    /// </summary>
    public override void ExitPuzzle() {
      if(_waitForCompleted) {
        return;
      }

      if(IsRotating) {
        return;
      }

      if(selectedwaterDisk != null) {
        selectedwaterDisk.RotateSelectNext -= RotateSelectNextHandler;
        selectedwaterDisk.UnsetSelected();
      }
      for(int i = 0; i < waterDisks.Count; i++) {
        waterDisks[i].OnStartRotatingEvent -= RotationStatusChanged;
        waterDisks[i].OnStopRotatingEvent -= RotationStatusChanged;
      }

      base.ExitPuzzle();
    }

    /// <summary>
    /// Keeps exactly one disk subscribed to RotateSelectNextHandler: the old selection is unhooked
    /// and unhighlighted before the new one is hooked.
    /// </summary>
    private void SelectDisk(int SelectDisk_i) {
      if(selectedwaterDisk != null) {
        selectedwaterDisk.RotateSelectNext -= RotateSelectNextHandler;
        selectedwaterDisk.UnsetSelected();
      }
      selectedwaterDisk = waterDisks[SelectDisk_i];
      selectedwaterDisk.SetSelected();
      selectedwaterDisk.RotateSelectNext += RotateSelectNextHandler;
    }

    void RotationStatusChanged(object sender, EventArgs e) {
      EventHelper.RaiseEvent(this, OnRotationStateChanged, EventArgs.Empty);
    }
  }
}
