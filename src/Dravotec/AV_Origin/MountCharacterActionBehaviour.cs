/*
 * Scene component that builds a MountCharacterAction for its serialized AIMount; each call makes a
 * new action.
 */
using Rewired;
using UnityEngine;

namespace Dravotec.AV_Origin
{    
    public class MountCharacterActionBehaviour : CharacterActionBehaviour
    {
        [SerializeField]
        private AIMount _mount;

        #region MonoBehaviour Methods

        private void Awake()
        {   
        }

        #endregion

        #region Protected Methods

        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {            
            return new MountCharacterAction(character, _mount);
        }

        #endregion
    }
}
