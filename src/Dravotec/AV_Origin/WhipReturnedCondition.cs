using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true when the whip has returned from a cast.
    /// </summary>
    public class WhipReturnedCondition : ICondition
    {
        private IWhipController _whipController;

        public WhipReturnedCondition(IWhipController whipController)
        {
            if (whipController == null)
            {
                throw new ArgumentNullException("whipController");
            }

            _whipController = whipController;
        }

        /// <summary>
        /// Read live, so it fails again as soon as a new cast starts.
        /// </summary>
        public bool Passes { get { return _whipController.IsReturned; } }
    }
}
