/*
 * Moves a target transform instantly to a location transform's world position and rotation,
 * optionally reparenting it under that location first. In the editor, a small yellow sphere is
 * drawn at the location when the object is selected.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class TeleportTransformBehaviour : CommandBehaviour {	

        [SerializeField]
        private Transform _targetTransform;
        [SerializeField]
        private Transform _toLocation;
        [SerializeField]
        private bool _changeParent;

        void Awake() {	
        }

        protected override void DoExecute() {
            if(_changeParent) {
                _targetTransform.SetParent(_toLocation);
            }
            _targetTransform.position = _toLocation.position;
            _targetTransform.rotation = _toLocation.rotation;
        }

        private void OnDrawGizmosSelected() {
            if(_toLocation == null) {
                return;
            }

            Gizmos.color = Color.yellow;
            Gizmos.DrawSphere(_toLocation.position, 0.05f);
        }
    }
}
