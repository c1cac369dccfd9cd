/*
 * Scene component whose action follows this GameObject's own transform, using the serialized
 * minimum and maximum speeds.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{    
    public class FollowCharacterActionBehaviour : CharacterActionBehaviour
    {
        [SerializeField]
        protected float _minSpeed = 1.5f;
        [SerializeField]
        protected float _maxSpeed = 6.0f;

        #region Protected Methods

        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {            
            return new FollowCharacterAction(character, transform, _minSpeed, _maxSpeed);
        }

        #endregion
    }
}
