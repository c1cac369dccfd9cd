/*
 * Extends the pickup interaction so that picking up also stores an item in the inventory. It adds
 * a CanPickupInventoryItemCondition for the item to the model the base classes built. It also
 * replaces the mount commands so that the inventory pickup follows the inspector commands.
 */
using UnityEngine;
using Rewired;

namespace Dravotec.AV_Origin
{
    public class InteractableInventoryItemPickupBehaviour : InteractablePickupBehaviour
    {
        #region Inspector Variables

        [Header("Inventory Item Pickup")]
        [SerializeField]
        private PickupableInventoryItemBehaviour _pickupableInventoryItem;

        #endregion Inspector Variables

        #region Unity API

        protected override void Awake()
        {
            base.Awake(); 
        }

        #endregion Unity API

        protected override InteractableView[] CreateInteractables(GameState gameState)
        {
            // The base call must come first, because it creates MountInteractableModel and adds
            // the mount animation command to it.
            InteractableView[] views = base.CreateInteractables(gameState);
            MountInteractableModel.AddInteractionConditions(new CanPickupInventoryItemCondition(_pickupableInventoryItem));

            return views;
        }

        protected override ILatentCommand[] GetMountCommands(GameState gameState)
        {
            // One extra slot holds the inventory command: with two inspector commands, indices 0
            // and 1 get adapters and index 2 gets the pickup command.
            ILatentCommand[] commands = new ILatentCommand[_commands.Count+1];

            for (int i = 0; i < _commands.Count; ++i)
            {
                commands[i] = new CommandLatentAdapter(_commands[i]);
            }
            commands[commands.Length - 1] = new PickupInventoryItemCommand(gameState.MainCharacterMotionSystem.CharacterMotionSystem.AnimatorWrapper,gameState.Inventory,_pickupableInventoryItem);

            return commands;
        }
      
    }
}
