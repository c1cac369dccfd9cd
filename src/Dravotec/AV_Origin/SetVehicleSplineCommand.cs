/*
 * Assigns a spline and starting fraction to a spline vehicle controller as a latent command that
 * completes at once. Execute calls SetSpline and then raises doneEvent in the same call.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
	/// <summary>
	/// Command used to set up spline on spline vehicle controller.
	/// </summary>
	public class SetVehicleSplineCommand : ILatentCommand
	{
		public event ContextEventHandler<ILatentCommand> doneEvent;
		
		public bool IsExecuting { get; private set; }
		
		private readonly ISplineVehicleController _vehicleController;
		private readonly ISpline _spline;
		private readonly float _startFraction;

		public SetVehicleSplineCommand(ISplineVehicleController vehicleController, ISpline spline, float startFraction)
		{
			if (vehicleController == null) {
				throw new ArgumentNullException("vehicleController");
			}
			
			if (spline == null) {
				throw new ArgumentNullException("spline");
			}
			
			_vehicleController = vehicleController;
			_spline = spline;
			_startFraction = startFraction;
		}
		
		public void Execute()
		{	
			_vehicleController.SetSpline(_spline, _startFraction);
			
			// IsExecuting is never set true, so callers polling it see the command as finished.
			// Stop only repeats the done notification.
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}
		
		public void Update()
		{	
		}
		
		public void Stop()
		{
			IsExecuting = false;
			EventHelper.RaiseEvent(this, doneEvent);
		}

	}
}
