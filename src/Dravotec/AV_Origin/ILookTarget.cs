using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for an object that indicates where a character should be looking at
    /// </summary>
    public interface ILookTarget
    {
        /// <summary>
        /// Gets the position where the character should be looking at.
        /// </summary>
        /// <value>The position.</value>
        Vector3 Position { get; }
    }
}
