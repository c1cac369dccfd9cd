namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for world items that can be taken into the inventory.
    /// </summary>
    public interface IPickupableInventoryItem
    {
		/// <summary>
		/// Gets a value indicating whether this item can be picked up.
		/// </summary>
		bool CanPickup { get; }

		/// <summary>
		/// Gets the inventory item.
		/// </summary>
		IInventoryItem InventoryItem { get; }

		/// <summary>
		/// Picks up the item and adds it to the inventory.
		/// </summary>
		void Pickup();
	}
}
