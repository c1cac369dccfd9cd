using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represenation of a controller that controls a vehicle driving on a spline.
    /// </summary>
    public interface ISplineVehicleController
    {
		/// <summary>
		/// Event that is called when the vehicle has been entered.
		/// </summary>
		event ContextEventHandler<ISplineVehicleController> OnVehicleEnteredEvent;

		/// <summary>
		/// Event that is called when the vehicle has been exitedd.
		/// </summary>
		event ContextEventHandler<ISplineVehicleController> OnVehicleExitedEvent;

		/// <summary>
		/// Event that is called when the spline end has been reached.
		/// </summary>
		event System.EventHandler<SplineEventArgs> OnEndOfSplineReachedEvent;

		/// <summary>
		/// Gets the Vehicle .
		/// </summary>
		IVehicle Vehicle { get; }

		/// <summary>
		/// Gets the Vehicle mount script
		/// </summary>
		IVehicleMount Mount { get; }

		/// <summary>
		/// Gets a value indicating whether this <see cref="Dravotec.AV_Origin.ISplineVehicleController"/> can enter.
		/// </summary>
		bool CanEnter { get; }

		/// <summary>
		/// Gets the spline.
		/// </summary>
		ISpline Spline { get; }

		/// <summary>
		/// Raises the enter event.
		/// </summary>
		void OnEnter(bool enterInstant);

		/// <summary>
		/// Raises the exit event.
		/// </summary>
		void OnExit(bool instant);

		/// <summary>
		/// Sets the spline.
		/// </summary>
		/// <param name="spline">Spline.</param>
		/// <param name="fraction">Fraction.</param>
		void SetSpline(ISpline spline, float fraction);

		/// <summary>
		/// Stop this instance.
		/// </summary>
		void Stop();

		/// <summary>
		/// Method that is called every frame.
		/// </summary>
		void OnUpdate();

		/// <summary>
		/// Slow the vehicle down to 0 and sets the death behaviour after it reaches 0
		/// </summary>
		void SlowDownAndDie(DeathBehaviour deathBehaviour);
	}
}
