/*
 * Scales another dynamic float by a fixed factor on every read; for example, 0.4 times 2.5 gives
 * 1.0. Start throws when no source float is assigned.
 */
using System;
using UnityEngine;

namespace Dravotec.Skyworld {
    public class StaticMultiplyDynamicFloatBehaviour : DynamicFloatBehaviour {
        public DynamicFloatBehaviour floatValue;
        public float multiplyValue = 1;

        public override float Value { get { return floatValue.Value * multiplyValue; } }

        #region MonoBehaviour

        void Start() {
            if (floatValue == null) {
                throw new ArgumentNullException("floatValue");
            }
        }

        #endregion
    }
}
