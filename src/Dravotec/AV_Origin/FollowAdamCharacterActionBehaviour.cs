using UnityEngine;

namespace Dravotec.AV_Origin
{    
    // follow adam marker - instead of following a fixed transform, follow adam once gameplay has started
    public class FollowAdamCharacterActionBehaviour : FollowCharacterActionBehaviour
    {
        #region Protected Methods

        protected override ICharacterAction OnGetCharacterAction(ICharacter character)
        {
            // The marker's own transform is followed until gameplay has started.
            var followAction = new FollowCharacterAction(character, transform, _minSpeed, _maxSpeed);

            GameBehaviour.SubscribeGameplayStartedEvent((gameState) =>
            {
                // Once gameplay starts, the target switches to the main character's controller
                // transform.
                followAction.SetFollowTransform(gameState.MainCharacterMotionSystem.CharacterMotionSystem.CharacterController.transform);
            });

            return followAction;
        }

        #endregion
    }
}
