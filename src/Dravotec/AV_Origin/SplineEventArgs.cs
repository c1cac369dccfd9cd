using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Carries the spline an event of a spline vehicle is about.
    /// </summary>
    public class SplineEventArgs : EventArgs
    {
        public SplineEventArgs(ISpline spline)
        {
            Spline = spline;
        }

        public ISpline Spline { get; private set; }
    }
}
