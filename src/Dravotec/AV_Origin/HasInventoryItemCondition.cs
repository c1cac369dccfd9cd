/*
 * Condition that passes while the inventory holds at least the required number of a named item,
 * asked fresh on every query.
 */
namespace Dravotec.AV_Origin
{
    public class HasInventoryItemCondition : ICondition
    {
        private readonly string _requiredItemName;
        private readonly IInventory _inventory;
        private readonly int _requiredItemCount;

        public HasInventoryItemCondition(string requiredItemName, IInventory inventory, int requiredItemCount = 1)
        {
            _requiredItemName = requiredItemName;
            _inventory = inventory;
            _requiredItemCount = requiredItemCount;
        }

        /// <summary>
        /// With the default count of 1, a single item is enough; a count of 0 passes whenever
        /// ItemCount returns zero or more.
        /// </summary>
        public bool Passes { get { return _inventory.ItemCount(_requiredItemName) >= _requiredItemCount; } }
    }
}
