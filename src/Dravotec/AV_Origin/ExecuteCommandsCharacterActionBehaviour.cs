/*
 * Scene component whose action runs each of its serialized commands once when the action begins,
 * then finishes immediately because no completion check is given.
 */
using Rewired;
using UnityEngine;

namespace Dravotec.AV_Origin
{    
    public class ExecuteCommandsCharacterActionBehaviour : CharacterActionBehaviour
    {
        [SerializeField]
        private CommandBehaviour[] _commands;

        #region Protected Methods

        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {            
            return new CustomActionCharacterAction(character, ExecuteCommands);            
        }

        #endregion

        private void ExecuteCommands()
        {
            for (int i = 0; i < _commands.Length; ++i)
            {
                // Empty slots in the array are skipped; the other commands execute in array order.
                if (_commands[i] != null)
                {
                    _commands[i].Execute();
                }
            }
        }
    }
}
