/*
 * Condition on a TransformBlender's Target value, with the direction of the test chosen by the
 * smallerThan flag.
 */
using System;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true when the TransformBlender comparison is equal or larger to the specified value.
    /// </summary>
    public class TransformBlenderTargetCondition : ICondition
    {
        private TransformBlender _transformBlender;
        private float _targetValue;
        private bool _smallerThan;

        public TransformBlenderTargetCondition(TransformBlender transformBlender, float targetValue, bool smallerThan)
        {
            if (transformBlender == null)
            {
                throw new ArgumentNullException("transformBlender");
            }

            this._transformBlender = transformBlender;
            this._targetValue = targetValue;
            this._smallerThan = smallerThan;
        }

        /// <summary>
        /// With smallerThan true it passes when Target is below targetValue, and with false when
        /// Target is at or above it. For a targetValue of 0.5, a Target of 0.5 passes only when
        /// smallerThan is false.
        /// </summary>
        public bool Passes { get { return (_transformBlender.Target < _targetValue) == _smallerThan; } }
    }
}
