/*
 * Condition that passes while a rope swing controller is attached to one specific tether point,
 * checked on every query.
 */
using System;
using Dravotec.Common.RopeSwing;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true when the specified rope swing is attached to a specified tether point.
    /// </summary>
    public class RopeSwingAttachedToCondition : ICondition
    {
        private readonly IRopeSwingController _ropeSwingController;

        private readonly IRopeSwingTetherPoint _tetherPoint;

        public RopeSwingAttachedToCondition(IRopeSwingController ropeSwingController, IRopeSwingTetherPoint tetherPoint)
        {
            if (ropeSwingController == null)
            {
                throw new ArgumentNullException("ropeSwingController");
            }

            if (tetherPoint == null)
            {
                throw new ArgumentNullException("tetherPoint");
            }

            _ropeSwingController = ropeSwingController;
            _tetherPoint = tetherPoint;
        }

        public bool Passes
        {
            // The == operator between values of interface type compares references, so only the
            // same tether point instance passes. A controller whose TetherPoint is null fails,
            // because the stored point is never null.
            get { return _ropeSwingController.TetherPoint == _tetherPoint; }
        }
    }
}
