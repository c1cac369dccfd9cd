using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for a climable object provided with an axis.
    /// </summary>
    public interface ILadder
    {
        /// <summary>
        /// Gets the collider of the ladder that will be climed.
        /// </summary>
        Collider Collider { get; }
        
        /// <summary>
        /// Position of the last step of the Ladder
        /// </summary>
        Vector3 LadderTop { get; }
        
        /// <summary>
        /// Position of the lowest steps.
        /// </summary>
        Vector3 LadderBottom { get; }
        
        /// <summary>
        /// Gets the amount of steps.
        /// </summary>
        int Steps { get; }

        /// <summary>
        /// Gets the position where the character will mount on getting on the ladder from above.
        /// </summary>
        Vector3 TopMount { get; }

        /// <summary>
        /// Gets the position where the character will mount on getting on the ladder from below.
        /// </summary>
        Vector3 BottomMount { get; }

        /// <summary>
        /// Gets the forward rotation of the ladder.
        /// </summary>
        Quaternion LadderForwardRotation { get; }
    }
}
