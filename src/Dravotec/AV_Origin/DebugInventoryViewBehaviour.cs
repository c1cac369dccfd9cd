/*
 * Draws an immediate-mode GUI list of the inventory's items once gameplay has started, using the
 * inventory taken from the game state that is passed to the gameplay-started subscription.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Debug behaviour that spawns an inventory view in the game.
    /// </summary>
    public class DebugInventoryViewBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Vector2 _inventoryPosition;

        [SerializeField]
        private float _rowWidth = 200;
        [SerializeField]
        private float _rowHeight = 20;

        private IInventory _inventory;

        void Start()
        {
            // Until this callback runs, _inventory stays null and OnGUI draws nothing.
            GameBehaviour.SubscribeGameplayStartedEvent(
                (GameState gameState) =>
                {
                    _inventory = gameState.Inventory;
                }
            );
        }

        void OnGUI()
        {
            if(_inventory != null) {
                GUI.Label(new Rect(_inventoryPosition.x, _inventoryPosition.y, _rowWidth, _rowHeight), "InventoryItems:");
                for(int i = 0; i < _inventory.TotalItemCount; i++) {
                    // Row i is placed one row below the header, so item 0 sits at y + _rowHeight.
                    // Each label shows the index and the item's ItemName.
                    GUI.Label(new Rect(_inventoryPosition.x, _inventoryPosition.y + (_rowHeight * (i+1)), _rowWidth, _rowHeight),
                        string.Format("{0}: {1}", i, _inventory.GetItem(i).ItemName));
                }
            }
        }
    }
}
