/*
 * Sets the pickup state of the assigned inventory item to _pickupState through a
 * SetPickUpStateCommand created in Awake, so it is ready before any gameplay callback.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetPickUpStateCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private PickupableInventoryItemBehaviour _item = null;
        [SerializeField] private bool _pickupState = false;

        private SetPickUpStateCommand _command;

        private void Awake()
        {
            _command = new SetPickUpStateCommand(_item, _pickupState);
        }

        protected override void DoExecute()
        {
            _command.Execute();
        }
    }
}
