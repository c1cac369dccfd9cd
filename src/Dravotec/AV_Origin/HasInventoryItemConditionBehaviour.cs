using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which blocks game state when given inventory item is not in the inventory.
	/// </summary>
	public class HasInventoryItemConditionBehaviour : Condition
	{
		[SerializeField] private string _itemID;
		
		[SerializeField] private int _requiredItemCount = 1;
		
		private HasInventoryItemCondition _condition;

		/// <summary>
		/// This fails before gameplay starts.
		/// </summary>
		public override bool Passes { get { return _condition == null ? false : _condition.Passes; } }

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
				// The late priority lets the inventory be set up before this condition reads it.
				_condition = new HasInventoryItemCondition(_itemID, gameState.Inventory, _requiredItemCount);
			}, GameStartPriorities.lateInteractablesPriority);
		}
	}
}
