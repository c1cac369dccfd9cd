/*
 * Reports whether the player may enter one given vehicle by combining the vehicle system's
 * in-vehicle flag with that vehicle's own permission. Both collaborators are required at
 * construction and are read fresh on every check.
 */
using System;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Condition which passes if player can enter vehicle at given time.
	/// </summary>
	public class CanEnterVehicleCondition : ICondition
	{
		private VehicleSystem _vehicleSystem;
		private ISplineVehicleController _vehicleToEnter;

		public CanEnterVehicleCondition(VehicleSystem vehicleSystem, ISplineVehicleController vehicleToEnter)
		{
			if (vehicleSystem == null) {
				throw new ArgumentNullException("vehicleSystem");
			}
			if (vehicleToEnter == null) {
				throw new ArgumentNullException("vehicleToEnter");
			}
			
			_vehicleSystem = vehicleSystem;
			_vehicleToEnter = vehicleToEnter;
		}

		public bool Passes {
			get {
				// Fails whenever the player is already in any vehicle, whatever the target's own
				// CanEnter says.
				return !_vehicleSystem.IsInVehicle && _vehicleToEnter.CanEnter;
			}
		}
	}
}
