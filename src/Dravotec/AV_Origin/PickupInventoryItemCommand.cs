/*
 * Waits for the animator's pickup event and then moves the item into the inventory. Execute only
 * subscribes and marks the command executing. The handler, or Stop, unsubscribes, clears
 * IsExecuting and raises doneEvent.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command able to pickup inventory item.
	/// </summary>
	public class PickupInventoryItemCommand : ILatentCommand
	{
		public event ContextEventHandler<ILatentCommand> doneEvent;
		
		public bool IsExecuting { get; private set; }
		
		private readonly AnimatorWrapper _animatorWrapper;
		private readonly IInventory _inventory;
		private readonly IPickupableInventoryItem _pickupableItem;
		
		public PickupInventoryItemCommand(AnimatorWrapper animatorWrapper, IInventory inventory, IPickupableInventoryItem pickupableItem)
		{
			if (animatorWrapper == null) {
				throw new ArgumentNullException("animatorWrapper");
			}
			
			if (inventory == null) {
				throw new ArgumentNullException("inventory");
			}
			
			if (pickupableItem == null) {
				throw new ArgumentNullException("pickupableItem");
			}
			
			_animatorWrapper = animatorWrapper;
			_inventory = inventory;
			_pickupableItem = pickupableItem;
		}
		
		public void Execute()
		{
			_animatorWrapper.OnPickupEvent += HandlePickupEvent;
			IsExecuting = true;
		}

		private void HandlePickupEvent(object sender, EventArgs e)
		{
			_animatorWrapper.OnPickupEvent -= HandlePickupEvent;
			
			// CanPickup is read when the event arrives, not at Execute. When it is false, nothing
			// is picked up or added, but doneEvent is still raised.
			if (_pickupableItem.CanPickup) {
				_pickupableItem.Pickup();
				// Pickup runs before AddItem, and the item's InventoryItem is what gets stored.
				_inventory.AddItem(_pickupableItem.InventoryItem);
			}
			
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}

		public void Update()
		{
		}
		public void Stop()
		{
			_animatorWrapper.OnPickupEvent -= HandlePickupEvent;
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}
	}
}
