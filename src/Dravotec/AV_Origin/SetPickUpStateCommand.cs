using System;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command for setting pick up state of Pickupable Iventory Item. Useful mainly for loading
	/// inventory items in states which are normaly unpickupable.
	/// </summary>
	public class SetPickUpStateCommand : ICommand
	{
		private PickupableInventoryItemBehaviour _item;
		private bool _state;
		
		/// <summary>
		/// state is forwarded as-is, so an item can be forced into either picked or unpicked during
		/// loading.
		/// </summary>
		public SetPickUpStateCommand (PickupableInventoryItemBehaviour item, bool state)
		{
			if (item == null) {
				throw new ArgumentNullException("item");
			}
			
			_item = item;
			_state = state;
		}
		public void Execute ()
		{
			_item.SetPickedUp (_state);
		}
	}
}
