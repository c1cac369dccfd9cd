using System;

namespace Dravotec.AV_Origin
{
    /*
     * Implements the `ICondition` interface based on whether the reference pushable `IsPushable` is true.
     */

    /// <summary>
    /// Returns true if the reference is pushable
    /// </summary>
    public class IsPushableCondition : ICondition
    {
        /// <summary>
        /// Lives in the Common.Pushables namespace.
        /// </summary>
        private Common.Pushables.IPushable _pushable;

        public IsPushableCondition(Common.Pushables.IPushable pushable)
        {
            if (pushable == null)
            {
                throw new ArgumentNullException("pushable");
            }

            _pushable = pushable;
        }

        /// <summary>
        /// Reflects only IsPushable; whether anything is pushing it is not checked.
        /// </summary>
        public bool Passes { get { return _pushable.IsPushable; } }
    }
}
