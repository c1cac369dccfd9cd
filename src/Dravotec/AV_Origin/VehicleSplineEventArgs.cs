using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Carries the spline whose end was reached and the vehicle that reached it.
    /// </summary>
    public class VehicleSplineEventArgs : EventArgs
    {
        public VehicleSplineEventArgs(ISpline spline, ISplineVehicleController vehicle)
        {
            Spline = spline;
            Vehicle = vehicle;
        }

        public ISpline Spline { get; private set; }
        public ISplineVehicleController Vehicle { get; private set; }
    }
}
