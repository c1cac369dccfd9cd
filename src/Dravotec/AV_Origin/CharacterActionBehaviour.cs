/*
 * Scene-side factory for character actions. Subclasses build the action in OnGetCharacterAction,
 * and GetCharacterAction raises OnCharacterActionCreatedEvent with the new action before returning
 * it, so listeners can subscribe before the action starts.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public abstract class CharacterActionBehaviour : MonoBehaviour
    {
        #region Events

        public event ContextEventHandler<ICharacterAction> OnCharacterActionCreatedEvent; 

        #endregion

        #region Public Methods

        /// <summary>
        /// Each call creates and announces a fresh action.
        /// </summary>
        public ICharacterAction GetCharacterAction(ICharacter character)
        {
            var characterAction = OnGetCharacterAction(character);
            EventHelper.RaiseEvent(characterAction, OnCharacterActionCreatedEvent);
            return characterAction;
        }

        #endregion

        #region Protected Methods

        protected abstract ICharacterAction OnGetCharacterAction(ICharacter character);

        #endregion
    }
}
