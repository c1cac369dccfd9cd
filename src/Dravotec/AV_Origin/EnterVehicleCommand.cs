/*
 * Asks the VehicleSystem to enter a spline vehicle controller, passing the enterInstant flag
 * through, and finishes synchronously. Execute clears IsExecuting and raises doneEvent right after
 * the call, which is why Update is empty.
 */
using System;
using UnityEngine;
using Dravotec;

namespace Dravotec.AV_Origin {
    public class EnterVehicleCommand : ILatentCommand {

        private readonly VehicleSystem _vehicleSystem;
        private readonly ISplineVehicleController _vehicleController;
        private readonly bool _enterInstant;

        public EnterVehicleCommand(VehicleSystem vehicleSystem, ISplineVehicleController vehicleController, bool enterInstant) {
            if(vehicleSystem == null) {
                throw new ArgumentNullException( "vehicleSystem" );
            }

            if(vehicleController == null) {
                throw new ArgumentNullException( "vehicleController" );
            }

            _vehicleSystem = vehicleSystem;
			_vehicleController = vehicleController;
            _enterInstant = enterInstant;
        }

		public event ContextEventHandler<ILatentCommand> doneEvent;

		public bool IsExecuting { get; private set;}

		public void Execute() {
            _vehicleSystem.EnterVehicle(_vehicleController, _enterInstant);
            IsExecuting = false;
            EventHelper.RaiseEvent( this, doneEvent );
		}

		public void Update() {}

		/// <summary>
		/// Stop raises doneEvent as well, so a caller that stops after Execute gets a second
		/// notification.
		/// </summary>
		public void Stop() {
            IsExecuting = false;
            EventHelper.RaiseEvent( this, doneEvent );
		}
	}
}
