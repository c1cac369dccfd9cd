using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represenation of a vehicle that can be controlled by the game.
    /// </summary>
    public interface IVehicle
    {
        /// <summary>
        /// Gets the minimum velocity at which the vehicle can move.
        /// </summary>
        float MinVelocity { get; }

        /// <summary>
        /// Gets the maximum velocity at which the vehicle can move.
        /// </summary>
        float MaxVelocity { get; }

        /// <summary>
        /// Gets the current vehicle speed.
        /// </summary>
        float Speed { get; }

        /// <summary>
        /// Gets or sets a boolean indicating whether the character is in the vehicle.
        /// </summary>
        bool IsInVehicle { get; set; }

        /// <summary>
        /// Gets the current vehicle's horizontal rotation.
        /// </summary>
        float HorizontalRotation { get; }
        
        /// <summary>
        /// Gets the current vehicle's vertical rotation.
        /// </summary>
        float VerticalRotation { get; }

        /// <summary>
        /// Gets or sets a boolean indicating whether we want to apply a override to the current speed.
        /// </summary>
        bool OverrideSpeed { get; set; }

        /// <summary>
        /// Gets or sets a boolean indicating whether we are moving . 
        /// </summary>
        bool IsMoving { get; set; }

        /// <summary>
        /// Sets the maximum speed.
        /// </summary>
        /// <param name="maxSpeed">Max speed.</param>
        void SetMaxSpeed(float maxSpeed);

        /// <summary>
        /// Sets the minimum speed.
        /// </summary>
        /// <param name="minSpeed">Minimum speed.</param>
        void SetMinSpeed(float minSpeed);

        /// <summary>
        /// Adds the deltaSpeed to the current speed.
        /// </summary>
        /// <param name="deltaSpeed">Delta speed.</param>
        void AddSpeedChange(float deltaSpeed);

        /// <summary>
        /// Sets the speed.
        /// </summary>
        /// <param name="velocity">Speed.</param>
        void SetSpeed(float velocity);

        /// <summary>
        /// Sets the position/overrides.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="forward">Forward.</param>
        /// <param name="splineDistanceLeft">Spline distance left.</param>
        void SetPosition(Vector3 position, Vector3 forward, float splineDistanceLeft);

        /// <summary>
        /// Method that is called every frame.
        /// </summary>
        void OnUpdate();
    }
}
