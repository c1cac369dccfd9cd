namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which allow to check if chosen inventory item can be picked up by player.
	/// </summary>
	public class CanPickupInventoryItemCondition : ICondition
	{
		private IPickupableInventoryItem _inventoryItem;

		public CanPickupInventoryItemCondition(IPickupableInventoryItem inventoryItem)
		{
			// Null is not checked here, so Passes throws when the item is null.
			_inventoryItem = inventoryItem;
		}

		public bool Passes {
			get {
				return _inventoryItem.CanPickup;
			}
		}
	}
}
