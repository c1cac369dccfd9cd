/*
 * Condition that compares only the world-space heights of two transforms and ignores horizontal
 * distance.
 */
using System;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Returns true when the higherTransform is above the lowerTransform by a given margin.
    /// </summary>
    public class TransformAboveCondition : ICondition
    {
        private Transform _higherTransform;
        private Transform _lowerTransform;
        private float _margin;

        public TransformAboveCondition(Transform higherTransform, Transform lowerTransform, float margin = 0f)
        {
            if (higherTransform == null)
            {
                throw new ArgumentNullException("higherTransform");
            }
            if (lowerTransform == null)
            {
                throw new ArgumentNullException("lowerTransform");
            }

            this._higherTransform = higherTransform;
            this._lowerTransform = lowerTransform;
            this._margin = margin;
        }

        /// <summary>
        /// The comparison is strict: with margin 1 and a lower y of 1, a higher y of 2.5 passes
        /// (2.5 &gt; 2), while exactly 2 fails. A negative margin lets the higher transform sit
        /// slightly below the lower one and still pass.
        /// </summary>
        public bool Passes { get { return _higherTransform.position.y > _lowerTransform.position.y + _margin; } }
    }
}
