using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Represention of a gate in a labyrinth tile <see cref="ILabyrinthTile"/>.
    /// </summary>
    public interface ILabyrinthGate
    {
        /// <summary>
        /// Gets a boolean indicating whether this <see cref="Dravotec.AV_Origin.ILabyrinthGate"/> is open.
        /// </summary>
        bool IsOpen { get; }

        /// <summary>
        /// Sets whether the gate is open.
        /// </summary>
        /// <param name="open">If set to <c>true</c> this this <see cref="Dravotec.AV_Origin.ILabyrinthGate"/> is open.</param>
        void SetOpen(bool open);
    }
}
