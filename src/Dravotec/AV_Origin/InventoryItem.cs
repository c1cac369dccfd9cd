namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Simple default inventoryitem implementation.
    /// </summary>
    public class InventoryItem : IInventoryItem
    {
        /// <summary>
        /// No check is made on the name; null or duplicate names are passed through unchanged.
        /// </summary>
        public InventoryItem(string itemName)
        {
            ItemName = itemName;
        }

        /// <summary>
        /// The unique identifier of the inventory item.
        /// Currently something like Rolando_BatteryHolder for inventory groups.
        /// </summary>
        /// <value>The name of the item.</value>
        public string ItemName { get; private set; }
    }
}
