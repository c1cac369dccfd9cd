/*
 * Holds one of four rotation speeds, exposed as DiskSpeed 1 to 4, and animates a knob to -90
 * degrees per speed over about one second whenever the speed steps up or down with wrap-around. A
 * separate renderer shows selection and starts hidden.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
  public class TowerLadderPuzzleSpeedControlBehaviour : MonoBehaviour {

    [SerializeField] Transform _speedControlTransform;
    [SerializeField] Renderer _selectedRenderer;
    
    RotationSpeed _currentRotationSpeed;

    bool _isAnimating;
    Quaternion _fromRotation;
    Quaternion _toRotation;
    float _rotationProgress;

    public enum RotationSpeed {
      Speed1 = 0,
      Speed2,
      Speed3,
      Speed4,
    }

    public bool IsAnimating {
      get {
        return _isAnimating;
      }
    }

    public int DiskSpeed {
      get {
        return (int)_currentRotationSpeed + 1;
      }
    }

    void Awake() {
      _selectedRenderer.enabled = false;
    }

    public void SetSelected(bool selected) {
      _selectedRenderer.enabled = selected;
    }

    public void SetNextSpeed() {
      SetSpeed((RotationSpeed)(((int)_currentRotationSpeed + 1) % 4));
    }

    public void SetPrevSpeed() {
      // Adding 4 keeps the operand non-negative, so stepping back from Speed1 gives (0 - 1 + 4) %
      // 4 = 3, which is Speed4.
      SetSpeed((RotationSpeed)(((int)_currentRotationSpeed - 1 + 4) % 4));
    }

    void SetSpeed(RotationSpeed newSpeed) {
      _currentRotationSpeed = newSpeed;
      // Starting from the current rotation lets a new change take over an unfinished animation
      // without a jump.
      _fromRotation = _speedControlTransform.localRotation;
      _toRotation = Quaternion.Euler(0, 0, -90 * (int)_currentRotationSpeed);
      _rotationProgress = 0;
      _isAnimating = true;
    }

    void Update() {
      if(_isAnimating) {
        _rotationProgress += Time.deltaTime;
        _speedControlTransform.localRotation = Quaternion.Slerp(_fromRotation, _toRotation,
                                            SmoothInterpolate.interpolate(_rotationProgress));

        if(_rotationProgress >= 1f) {
          _isAnimating = false;
        }
      }
    }
  }
}
