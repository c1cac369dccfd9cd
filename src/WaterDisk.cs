/*
 * Water disk that, when selected and triggered, turns one full revolution in Steps equal steps.
 * Each step slerps over two seconds and starts only on a three-second timer. During a revolution
 * it counts down StepsUntilRight and reports IsCorrect only while halted with that counter at
 * zero. SetDiskIndex raises it above its scene position, and after SetCompleted it waits
 * solvedAnimDelay, then eases back down over 2.5 seconds.
 */
using System;
using UnityEngine;

public class WaterDisk : WaterDiskSelectable {
  
  [UnityEngine.Serialization.FormerlySerializedAs("renderer")]
  [HeaderAttribute("Selection")]
  private Renderer myRenderer;
  private Material StandardMat;
  public int materialIndex;
  public Material HighlightMat;

  const float _diskDownDuration = 2.5f;
  const float _diskHeightOffset = 0.15f;

  /// <summary>
  /// True while steps remain or until OnUpdate closes the finished revolution; the chain and cog
  /// animations follow this.
  /// </summary>
  public bool IsActivated {
    get { return StepsToGo > 0 || IsBusy; }
  }

  public override bool IsBusy {
    get { return (isRotating); }
  }

  public override bool IsCorrect {
    get { return (isCorrect); }
  }

  private bool isRotating;
  private bool isCorrect;
  public bool invertRotationDirection;
  private bool isNotInHalt;
  public int Steps;
  public int StepsUntilRight;
  private int StepsUntilRightUpdate;
  public float solvedAnimDelay;

  int StepsToGo;

  float RotationTimer;

  float currentProgress = 1f;

  Quaternion startRotation;
  Quaternion targetRotation;

  bool _isCompleted;
  float _completionProgress;
  float _completedTimer;
  Vector3 _defaultPosition;
  Vector3 _solvedPosition;

  public override event EventHandler<EventArgs> RotateSelectNext;
  public override event EventHandler<EventArgs> OnStartRotatingEvent;
  public override event EventHandler<EventArgs> OnStopRotatingEvent;

  void Start() {
    if(invertRotationDirection) {
      // Integer division: with Steps 6 and StepsUntilRight 2, the start angle is 60 × 2 = 120
      // degrees, or 360 - 120 = 240 when inverted.
      transform.localEulerAngles = new Vector3(0, (float)(360 - ((360 / Steps) * StepsUntilRight)), 0);
    } else {
      transform.localEulerAngles = new Vector3(0, (float)((360 / Steps) * StepsUntilRight), 0);
    }
    myRenderer = GetComponent<Renderer>();
    StandardMat = myRenderer.materials[materialIndex];
    StepsUntilRightUpdate = StepsUntilRight;
  }

  public override void SetSelected() {
    if(_isCompleted) return;
    Material[] mats = myRenderer.materials;
    mats[materialIndex] = HighlightMat;
    myRenderer.materials = mats;
  }

  public override void UnsetSelected() {
    Material[] mats = myRenderer.materials;
    mats[materialIndex] = StandardMat;
    myRenderer.materials = mats;
  }

  void Update() {
    if(_isCompleted) {
      _completedTimer += Time.deltaTime;
      if(_completedTimer >= solvedAnimDelay) {
        _completionProgress += Time.deltaTime / _diskDownDuration;
        transform.localPosition = Vector3.Lerp(_defaultPosition, _solvedPosition,
                                                SmoothInterpolate.interpolate(Mathf.Clamp01(_completionProgress)));
      }
    }
  }

  public override void OnUpdate() {
    if(_isCompleted) return;
    // Rotation ends on the frame after the last step finishes, which raises the stop event once.
    if(isRotating && StepsToGo == 0) {
      isRotating = false;
      EventHelper.RaiseEvent(this, OnStopRotatingEvent, EventArgs.Empty);
    }
    // The timer runs all the time, so a newly requested revolution waits for the next three-second
    // boundary before its first step.
    RotationTimer += Time.deltaTime;
    if(RotationTimer >= 3) {
      RotationCommand();
      RotationTimer = 0;
    }
    // The countdown keeps falling past zero while steps remain, so correctness depends on halting
    // exactly where it reaches zero.
    if(StepsUntilRightUpdate == 0 && !isNotInHalt) {
      isCorrect = true;
    } else {
      isCorrect = false;
    }

    if(currentProgress < 1.0f) {
      // Progress advances by half the frame time, so one step lasts two seconds; the end of a step
      // decrements both counters.
      currentProgress = Mathf.Min(currentProgress + Time.deltaTime / 2f);
      isNotInHalt = true;
      transform.rotation = Quaternion.Slerp(startRotation, targetRotation, currentProgress);
      if(currentProgress >= 1.0f) {
        StepsToGo--;
        StepsUntilRightUpdate--;
        isNotInHalt = false;
      }
    }
  }

  public override void SelectedUpdate() {
    if(_isCompleted) return;
    if(Dravotec.AV_Origin.PuzzleInput.IsLimitedPuzzleInteract() && !isRotating && StepsToGo == 0) {
      StepsToGo = Steps;
      isRotating = true;
      EventHelper.RaiseEvent(this, OnStartRotatingEvent, EventArgs.Empty);
      EventHelper.RaiseEvent(this, RotateSelectNext, EventArgs.Empty);
      StepsUntilRightUpdate = StepsUntilRight;
    }
  }

  public override void RotationCommand() {
    if(StepsToGo > 0 && currentProgress >= 1.0f) {
      currentProgress = 0;
      startRotation = transform.rotation;
      if(invertRotationDirection) {
        // Each step turns 360 / Steps degrees about Y from the current world rotation, added when
        // inverted and subtracted otherwise.
        targetRotation = Quaternion.Euler(startRotation.eulerAngles + new Vector3(0, ((360) / Steps), 0));
      } else {
        targetRotation = Quaternion.Euler(startRotation.eulerAngles - new Vector3(0, ((360) / Steps), 0));
      }
    }
  }

  public override void SetCompleted() {
    isRotating = false;
    StepsToGo = 0;
    _completionProgress = 0;
    _isCompleted = true;
    EventHelper.RaiseEvent(this, OnStopRotatingEvent, EventArgs.Empty);
  }

  public override void SetDiskIndex(int index) {
    _solvedPosition = transform.localPosition;
    // The scene position becomes the solved position; the disk starts index × 0.15 units higher,
    // so index 3 gives 0.45.
    _defaultPosition = _solvedPosition + new Vector3(0, index * _diskHeightOffset, 0);
    transform.localPosition = _defaultPosition;
  }
}
