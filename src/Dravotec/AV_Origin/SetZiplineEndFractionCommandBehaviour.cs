/*
 * When executed, writes the serialized fraction (1 by default) into EndFraction of the zipline
 * held by the referenced interactable attach-zipline behaviour.
 */
using UnityEngine;

namespace Dravotec.AV_Origin {
    public class SetZiplineEndFractionCommandBehaviour : CommandBehaviour {
        [SerializeField]
        private InteractableAttachZiplineBehaviour _interactableZipline = null;
        [SerializeField]
        private float _fraction = 1f;

        void Awake() {

        }

        protected override void DoExecute() {
            _interactableZipline.GetZipline().EndFraction = _fraction;
        }
    }
}
