/*
 * Flips the IsOn state of the referenced mine rail split on every execution, so repeated
 * executions alternate the track.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class SwitchMineRailTrackSplitCommandBehaviour : CommandBehaviour {
        [SerializeField]
        private MineRailSplitBehaviour _mineRailSplitBehaviour = null;    

        void Awake() {

        }
        protected override void DoExecute() {
            _mineRailSplitBehaviour.IsOn = !_mineRailSplitBehaviour.IsOn;
        }
    }
}
