using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Interface for an object that can be hung from by the Character.
    /// </summary>
    public interface IHangable
    {
        /// <summary>
        /// Gets the HangTypeName the specified position can be hung from
        /// </summary>
        HangableBehaviour.EHangType HangType { get; }

        /// <summary>
        /// Gets the surface type
        /// </summary>
        string SurfaceType { get; }

        /// <summary>
        /// Gets the length of this hangable object.
        /// </summary>
        /// <returns>The hang length.</returns>
        float GetHangLength();

        /// <summary>
        /// Gets how far the character should stand away from this object.
        /// </summary>
        /// <returns>The horizontal detection distance.</returns>
        float GetHorizontalDetectionDistance();

        /// <summary>
        /// Gets the Fraction the closest point of the spline to the given position lies at (0 - 1)
        /// </summary>
        float GetHangFraction(Vector3 position);

        /// <summary>
        /// Gets the forward direction of this object given the fraction.
        /// </summary>
        /// <returns>The hang forward direction.</returns>
        /// <param name="fraction">Fraction of the hangable object.</param>
        Vector3 GetHangForward(float fraction);

        /// <summary>
        /// Gets the position of this hangable object given the fraction.
        /// </summary>
        /// <returns>The hang position.</returns>
        /// <param name="fraction">Fraction of the hangable object.</param>
        Vector3 GetHangPosition(float fraction);

        /// <summary>
        /// Get the right direction at the fraction of the hangable object.
        /// </summary>
        /// <param name="fraction">Fraction of the hangable object.</param>
        Vector3 GetRight(float fraction);
    }
}
