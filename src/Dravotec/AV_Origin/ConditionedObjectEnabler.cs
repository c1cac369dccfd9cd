/*
 * Combines a list of conditions with a logical AND and mirrors the result onto two object groups:
 * one is active while the conditions pass, the other while they fail. LateUpdate re-evaluates the
 * conditions every frame, but it calls SetActive only on the first check or when the combined
 * result changes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Dravotec.AV_Origin
{
    /// <summary>
    /// Toggles GameObject active based on Condition
    /// </summary>
    public class ConditionedObjectEnabler : Condition
    {
        [SerializeField]
        private List<Condition> _conditions;
        [SerializeField]
        private GameObject[] _passesEnabledObjects;
        [SerializeField]
        private GameObject[] _passesDisabledObjects;
        private bool _hasChecked;
        private bool _prevPassed;

        public override bool Passes
        {
            get
            {
                // Stops at the first failing condition; an empty list passes.
                for (var i = 0; i < _conditions.Count; i++)
                {
                    if (!_conditions[i].Passes)
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        private void Start()
        {

        }

        private void LateUpdate()
        {
            Check(!_hasChecked);
        }

        private void Check(bool firstCheck)
        {
            var passes = Passes;
            // The first check always applies, so the objects get a known state even when the first
            // result equals the default false of _prevPassed.
            if (firstCheck || passes != _prevPassed)
            {
                _prevPassed = passes;
                for (var i = 0; i < _passesEnabledObjects.Length; i++)
                {
                    _passesEnabledObjects[i].SetActive(passes);
                }
                for (var i = 0; i < _passesDisabledObjects.Length; i++)
                {
                    _passesDisabledObjects[i].SetActive(!passes);
                }
            }
            _hasChecked = true;
        }
    }
}
