/*
 * Scene component that builds a ClimbLadderCharacterAction for its serialized ladder, with
 * _climbDown choosing whether the character mounts at the top or the bottom.
 */
using Rewired;
using UnityEngine;

namespace Dravotec.AV_Origin
{    
    public class ClimbLadderCharacterActionBehaviour : CharacterActionBehaviour
    {
        [SerializeField]
        private InteractableLadderBehaviour _ladder;

        [SerializeField]
        private bool _climbDown;
        
        #region MonoBehaviour Methods

        private void Awake()
        {   
        }

        #endregion

        #region Protected Methods

        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {            
            return new ClimbLadderCharacterAction(character, _ladder.LadderController, _climbDown);
        }

        #endregion
    }
}
