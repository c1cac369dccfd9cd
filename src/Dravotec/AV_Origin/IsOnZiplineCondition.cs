using System;

namespace Dravotec.AV_Origin
{
    /*
     * Implements the `ICondition` interface based on whether the reference ziplineController `IsOnZipline` is true.
     */

    /// <summary>
    /// Returns true when the character is using a zipline.
    /// </summary>
    public class IsOnZiplineCondition : ICondition
    {
        /// <summary>
        /// Lives in the Common.Zipline namespace, not this one.
        /// </summary>
        private Common.Zipline.IZiplineController _ziplineController;

        public IsOnZiplineCondition(Common.Zipline.IZiplineController ziplineController)
        {
            if (ziplineController == null)
            {
                throw new ArgumentNullException("ziplineController");
            }

            _ziplineController = ziplineController;
        }

        /// <summary>
        /// True for as long as the controller reports being on a zipline, including mid-ride.
        /// </summary>
        public bool Passes { get { return _ziplineController.IsOnZipline; } }
    }
}
