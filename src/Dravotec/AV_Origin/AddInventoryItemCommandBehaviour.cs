/*
 * Command that adds a new InventoryItem with the configured key to the game state's inventory on
 * each execution.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class AddInventoryItemCommandBehaviour : CommandBehaviour
    {
        [SerializeField]
        private string _inventoryItemKey;

        private IInventory _inventory;

        protected override void Start()
        {
            base.Start();
            GameBehaviour.SubscribeGameplayStartedEvent(delegate (GameState gameState)
            {
                _inventory = gameState.Inventory;
            });
        }

        protected override void DoExecute()
        {
            // _inventory is assigned only once gameplay has started; executing earlier throws
            // NullReferenceException.
            _inventory.AddItem(new InventoryItem(_inventoryItemKey));
        }
    }
}
