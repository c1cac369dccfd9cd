/*
 * Turns a disk in ticks of 2.5 degrees, 144 per revolution, with its angle computed from an
 * external tick count times the speed chosen on the linked speed control. An outside driver calls
 * OnUpdateDisks with a fractional tick for smooth motion. It calls OnCheckDiskStep at each whole
 * step, which stops an inactive disk once it is back at its start and passes a held ball to the
 * exit socket when the disk sits at the Exit position.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
  public class TowerLadderPuzzleDiskBehaviour : MonoBehaviour {

    /// <summary>
    /// Values are tick offsets, not degrees: Left at 36 ticks is 36 × -2.5 = -90 degrees.
    /// </summary>
    public enum Position {
      Up = 0,
      Left = 36,
      Down = 72,
      Exit = 96,
      Right = 108,
    }

    const float _rotationPerTick = -2.5f;
    [SerializeField] TowerLadderPuzzleSpeedControlBehaviour _speedControl;
    [SerializeField] Transform _diskTransform;
    [SerializeField] TowerLadderPuzzleBallSocket _ballSocket;
    [SerializeField] Position _startPosition;
    [SerializeField] TowerLadderPuzzleBallSocket _exitSocket;

    bool _isRotating;
    bool _isActive;

    public TowerLadderPuzzleBallSocket BallSocket {
      get {
        return _ballSocket;
      }
    }

    public bool IsRotating {
      get {
        return _isRotating;
      }
    }

    public int GetPositionForStep(int step) {
      return ((int)_startPosition + step * _speedControl.DiskSpeed) % 144;
    }

    void Awake() {
      ResetRotation();
    }

    void ResetRotation() {
      _diskTransform.localEulerAngles = new Vector3(0, 0, _rotationPerTick * (int)_startPosition);
    }

    public void ActivateDisk() {
      _isActive = true;
      _isRotating = true;
    }

    public void DeactivateDisk() {
      _isActive = false;
    }

    public void OnUpdateDisks(float currentTick) {
      if(_isRotating) {
        float rotationAngle = _rotationPerTick * _speedControl.DiskSpeed * currentTick
                            + _rotationPerTick * (int)_startPosition;
        _diskTransform.localEulerAngles = new Vector3(0, 0, rotationAngle);
      }
    }

    public void OnCheckDiskStep(int step) {
      if(!_isActive && GetPositionForStep(step) == (int)_startPosition) {
        ResetRotation();
        _isRotating = false;
      }

      if(_exitSocket != null && _ballSocket.HasBall && GetPositionForStep(step) == (int)Position.Exit) {
        _exitSocket.AddBall(_ballSocket.RemoveBall());
      }
    }
  }
}
