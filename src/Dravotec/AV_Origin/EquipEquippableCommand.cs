/*
 * Equips an item and stays latent until the item reports IsEquipped, polling in Update. If the
 * item is already equipped, Execute finishes immediately.
 */
using System;

namespace Dravotec.AV_Origin {
	public class EquipEquippableCommand : ILatentCommand {
		private IEquippable _equippable;

		public EquipEquippableCommand(IEquippable equippable) {
			if(equippable == null) {
				throw new ArgumentNullException("equippable");
			}
			_equippable = equippable;
		}

		public event ContextEventHandler<ILatentCommand> doneEvent;

		public bool IsExecuting { get; private set; }

		public void Execute() {
			if(!_equippable.IsEquipped) {

				// An equip already under way is not restarted; the command just waits for it to
				// complete.
				if(!_equippable.IsTransitioningEquipped) {
					_equippable.Equip();
				}
				
				IsExecuting = true;
			}
			else {
				IsExecuting = false;
				EventHelper.RaiseEvent(this,doneEvent);
			}
		}

		public void Update() {
			if(_equippable.IsEquipped) {
				IsExecuting = false;
				EventHelper.RaiseEvent(this, doneEvent);
			}
		}

		public void Stop() {
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}
	}
}
