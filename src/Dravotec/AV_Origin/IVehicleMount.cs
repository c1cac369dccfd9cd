using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for a vehicleMount that a character can mount.
    /// </summary>
    public interface IVehicleMount
    {
		/// <summary>
		/// Event that is called when the vehicle has mounted to the character.
		/// </summary>
		event ContextEventHandler<IVehicleMount> OnVehicleEnteredEvent;

		/// <summary>
		/// Event that is called when the vehicle has unmounted from the character.
		/// </summary>
		event ContextEventHandler<IVehicleMount> OnVehicleExitedEvent;
        
		/// <summary>
		/// Raises the enter event.
		/// </summary>
		/// <param name="enterInstant">If set to <c>true</c> enter instant.</param>
		void OnEnter(bool enterInstant);

		/// <summary>
		/// Raises the exit event.
		/// </summary>
		/// <param name="instant">If set to <c>true</c> instant.</param>
		void OnExit(bool instant);

		/// <summary>
		/// Called when the script should update.
		/// </summary>
		void OnUpdate();
	}
}
