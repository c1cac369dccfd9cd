/*
 * While the linked water disk is activated, slides this object up to 0.25 units along its right
 * axis and snaps back every 0.25 seconds, reversed when the disk's invert flag is set.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
  public class WaterDiskChain : MonoBehaviour {

    const float _loopLength = 0.25f;
    const float _loopDuration = 0.25f;
    [SerializeField] WaterDisk _waterDisk;
    float _chainPosition;
    Transform _transform;
    Vector3 _defaultPosition;

    void Awake() {
      _transform = transform;
      _defaultPosition = _transform.position;
    }

    void Update() {
      if(_waterDisk.IsActivated) {
        _chainPosition = (_chainPosition + Time.deltaTime / _loopDuration) % 1;
        _transform.position = _defaultPosition + _transform.right *
                            ((_waterDisk.invertRotationDirection ? -1 : 1) * _loopLength * _chainPosition);
      }
    }
  }
}
