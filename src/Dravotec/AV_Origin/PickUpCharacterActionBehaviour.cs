/*
 * Scene component whose action picks up at this GameObject's position and rotation, using the
 * serialized animation type and once-only flag. It runs the _onMountCommands in array order when
 * the pickup is mounted.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class PickUpCharacterActionBehaviour : CharacterActionBehaviour
    {
        [SerializeField]
        private CommandBehaviour[] _onMountCommands;

        [SerializeField]
        private InteractablePickupBehaviour.EPickupAnimationType _pickupType = InteractablePickupBehaviour.EPickupAnimationType.Mid;

        [SerializeField]
        private bool _executeOnce = true;
        
        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {
            // The position and rotation are copied when the action is created, so moving this
            // object afterwards does not change them.
            return new PickUpCharacterAction(character, transform.position, transform.rotation, ExecuteCommands, _pickupType, _executeOnce);
        }

        private void ExecuteCommands()
        {
            for (int i = 0; i < _onMountCommands.Length; ++i)
            {
                _onMountCommands[i].Execute();
            }
        }
    }
}
