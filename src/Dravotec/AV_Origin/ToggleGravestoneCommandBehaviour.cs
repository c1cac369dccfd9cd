/*
 * Toggles the referenced church gravestone each time the command is executed, through its
 * ToggleGravestone method.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class ToggleGravestoneCommandBehaviour : CommandBehaviour {	

        [SerializeField]
        private ChurchGravestoneBehaviour _gravestone;
    
        void Awake() {
	
        }

        protected override void DoExecute() {
            _gravestone.ToggleGravestone();
        }
    }
}
