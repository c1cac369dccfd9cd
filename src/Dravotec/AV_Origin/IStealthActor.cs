using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for any actor that a StealthAI can see
    /// </summary>
    public interface IStealthActor
    {
        /// <summary>
        /// Gets the number of points on this IStealthActor the StealthAI should consider when determining visibility
        /// </summary>
        int DetectionPointCount { get; }
    
        /// <summary>
        /// Gets the position of the Detection point cast at the specified index
        /// </summary>
        Vector3 GetDetectionPosition(int index);
    }
}
