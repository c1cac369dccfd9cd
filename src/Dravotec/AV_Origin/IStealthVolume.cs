using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for StealthVolumes used to determine the situation in <see cref="StealthAI"/>
    /// </summary>
    public interface IStealthVolume
    {
        /// <summary>
        /// Gets the position of the Volume
        /// </summary>
        Vector3 Position { get; }

        /// <summary>
        /// Gets whether the specified IStealthActor is within the volume
        /// </summary>
        bool IsInVolume(IStealthActor actor);
    }
}
