/*
 * Removes _itemCount of the item with _itemID from the game state's inventory. It uses a
 * RemoveInventoryItemCommand built once gameplay starts; executing before then is ignored.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class RemoveInventoryItemCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private string _itemID = null;
        [SerializeField] private int _itemCount = 1;

        private RemoveInventoryItemCommand _command;

        protected override void Start()
        {
            base.Start();

            GameBehaviour.SubscribeGameplayStartedEvent((GameState gameState) =>
            {
                _command = new RemoveInventoryItemCommand(gameState.Inventory, _itemID, _itemCount);
            });
        }

        protected override void DoExecute()
        {
            if (_command != null)
            {
                _command.Execute();
            }
        }
    }
}
