/*
 * Condition that returns the ignitable object's IsIgnitable flag, read on each query; the
 * constructor rejects a null reference.
 */
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true if the reference is ignitable
    /// </summary>
    public class IgnitableCondition : ICondition
    {
        private IIgnitable _ignitable;

        public IgnitableCondition(IIgnitable ignitable)
        {
            if (ignitable == null)
            {
                throw new ArgumentNullException("ignitable");
            }

            _ignitable = ignitable;
        }

        public bool Passes { get { return _ignitable.IsIgnitable; } }
    }
}
