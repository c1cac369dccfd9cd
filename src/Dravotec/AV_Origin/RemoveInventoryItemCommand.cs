/*
 * Removes up to a requested number of copies of one item ID from an inventory, with one RemoveItem
 * call per copy.
 */
using System;

namespace Dravotec.AV_Origin
{
	public class RemoveInventoryItemCommand : ICommand
	{
		private IInventory _inventory;
		
		private string _itemID;
		
		private int _itemCount;

		public RemoveInventoryItemCommand(IInventory inventory, string itemID, int itemCount = 1)
		{
			if (inventory == null) {
				throw new ArgumentNullException("inventory");
			}
			
			if (string.IsNullOrEmpty(itemID)) {
				throw new ArgumentNullException("itemID");
			}
			
			_inventory = inventory;
			
			_itemID = itemID;
			_itemCount = itemCount;
		}

		public void Execute()
		{
			int itemCount = _inventory.ItemCount(_itemID);
			// Clamping to the held count prevents extra removals: asking for 3 with 2 held removes
			// 2, and a zero or negative request removes none.
			int loop = Math.Min(_itemCount, itemCount);
			for (int i = 0; i < loop; ++i) {
				_inventory.RemoveItem(_itemID);
			}
		}
	}
}
