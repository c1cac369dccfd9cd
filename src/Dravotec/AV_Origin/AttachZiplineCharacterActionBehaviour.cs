/*
 * Scene component that builds an AttachZiplineCharacterAction from its serialized zipline
 * behaviour, interactable zipline and fraction.
 */
using Rewired;
using UnityEngine;
using Dravotec.Common.Zipline;

namespace Dravotec.AV_Origin
{    
    public class AttachZiplineCharacterActionBehaviour : CharacterActionBehaviour
    {
        [SerializeField]
        private ZiplineBehaviour _ziplineBehaviour;
        [SerializeField]
        private InteractableAttachZiplineBehaviour _zipline;
        [SerializeField]
        private float _ziplineFraction;
        
        #region MonoBehaviour Methods

        private void Awake()
        {   
        }

        #endregion

        #region Protected Methods

        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {            
            // A new action is made on each call. The controller comes from _ziplineBehaviour,
            // while the zipline itself comes from the separate interactable reference.
            return new AttachZiplineCharacterAction(character, _ziplineBehaviour.ZiplineController, _zipline.GetZipline(), _ziplineFraction);
        }

        #endregion
    }
}
