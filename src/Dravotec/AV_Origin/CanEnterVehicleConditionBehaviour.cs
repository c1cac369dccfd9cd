using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Condition which blocks game state when main character cannot enter vehicle.
    /// </summary>
	public class CanEnterVehicleConditionBehaviour : Condition
	{	
		[SerializeField] private SplineVehicleBehaviour _vehicle;

		private ICondition _condition;

		/// <summary>
		/// This fails until gameplay has started and the condition has been built.
		/// </summary>
		public override bool Passes { get { return _condition != null && _condition.Passes; } }

		private void Awake()
		{
			
		}

		private void Start()
		{
			GameBehaviour.SubscribeGameplayStartedEvent((gameState) => {
				// _vehicle must be assigned, or this throws when gameplay starts.
				_condition = new CanEnterVehicleCondition(gameState.VehicleSystem, _vehicle.VehicleController);
			}, GameStartPriorities.lateInteractablesPriority);
		}
	}
}
