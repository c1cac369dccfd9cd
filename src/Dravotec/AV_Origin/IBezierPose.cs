using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Representation of a spline object.
    /// </summary>
    public interface IBezierPose
    {
        /// <summary>
        /// Position of the start of the bezier.
        /// </summary>
        Vector3 BezierStart { get; }

        /// <summary>
        /// Position of the first bezier control point.
        /// </summary>
        Vector3 BezierControl1 { get; }

        /// <summary>
        /// Position of the second bezier control point.
        /// </summary>
        Vector3 BezierControl2 { get; }

        /// <summary>
        /// Position of the end of the bezier.
        /// </summary>
        Vector3 BezierEnd { get; }

        /// <summary>
        /// Called when the object should update.
        /// </summary>
        void OnUpdate();
    }
}
