/*
 * While the linked water disk is activated, spins this object about the local _rotation axis at
 * its magnitude in degrees per second, reversed by the disk's invert flag.
 */
using UnityEngine;
namespace Dravotec.AV_Origin {
  public class WaterDiskCog : MonoBehaviour {
    [SerializeField] Vector3 _rotation = new Vector3(60, 0, 0);
    [SerializeField] WaterDisk _waterDisk;
    Transform _transform;

    void Awake() {
      _transform = transform;
    }

    void Update() {
      if(_waterDisk.IsActivated) {
        _transform.localRotation = _transform.localRotation *
                                  Quaternion.AngleAxis(_rotation.magnitude * (_waterDisk.invertRotationDirection ? -1 : 1) * Time.deltaTime, _rotation);
      }
    }
  }
}
