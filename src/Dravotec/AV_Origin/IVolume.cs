using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface to be used by volumes used in tracking player positions
    /// </summary>
    public interface IVolume
    {
        /// <summary>
        /// The position of the volume
        /// </summary>
        Vector3 Position { get; }

        /// <summary>
        /// Gets if the volume contains a given position
        /// </summary>
        /// <param name="position">The position to check</param>
        /// <returns>True if the position is inside the volume, false if it isn't</returns>
        bool IsInVolume(Vector3 position);
    }
}
