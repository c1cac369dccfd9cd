using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface representing the torch controller.
    /// </summary>
    public interface ITorch : IEquippable
    {
        /// <summary>
        /// Event that is called when the torch is turned on.
        /// </summary>
        event ContextEventHandler<ITorch> OnTurnedOnEvent;

        /// <summary>
        /// Event that is called when the torch is turned off
        /// </summary>
        event ContextEventHandler<ITorch> OnTurnedOffEvent;

        /// <summary>
        /// Gets a boolean indicating whether torch is ignited.
        /// </summary>
        bool IsIgnited { get; }

        /// <summary>
        /// Ignites the torch.
        /// </summary>
        void Ignite();

        /// <summary>
        /// Disables the torch.
        /// </summary>
        void Disable();
    }
}
