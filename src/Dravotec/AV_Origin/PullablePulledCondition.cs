/*
 * Condition that passes once the pullable reports IsCompleted, read on each query; passing null to
 * the constructor throws ArgumentNullException.
 */
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Passes when the <see cref="IPullable"/> object is completed.
    /// </summary>
    public class PullablePulledCondition : ICondition
    {
        private readonly IPullable _pullable;

        public PullablePulledCondition(IPullable pullable)
        {
            if (pullable == null)
            {
                throw new ArgumentNullException("pullable");
            }

            _pullable = pullable;
        }

        public bool Passes
        {
            get { return _pullable.IsCompleted; }
        }
    }
}
