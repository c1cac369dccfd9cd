/*
 * Fades the grounder in or out according to the character's active motion state, and relaxes its
 * spine bend while a radio is equipped. Each Update finds the settings entry whose stateType
 * string equals the full type name of the motion system's active state. A match blends the
 * grounder weight toward 1 and applies that entry's max step. No match blends the weight toward 0.
 */
using RootMotion.FinalIK;
using System;
using UnityEngine;
using Dravotec.Common;
using System.Collections.Generic;
using Dravotec.Common.ValueLerpers;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(GrounderFBBIK))]
    [RequireComponent(typeof(FullBodyBipedIK))]
    public class FootPlacementControllerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Seconds for a full 0-to-1 weight blend, and for the spine bend to move between 0 and its
        /// cached value.
        /// </summary>
        private const float _blendTime = 0.2f;

        [SerializeField]
        private List<StateSettings> _settings;

        [SerializeField]
        private RadioBehaviour _radioBehaviour;

        private GrounderFBBIK _grounder;

        private CharacterMotionSystem _motionSystem;

        private float _cachedSpineBend;

        private FloatLerper _weightLerper;

        [Serializable]
        private class StateSettings
        {
            [SerializeField]
            [TypeDropdown(typeof(ICharacterMotionState))]
            public string stateType;

            [SerializeField]
            public float grounderMaxStep = 0.5f;
        }

        private void Start()
        {
            _grounder = GetComponent<GrounderFBBIK>();
            _motionSystem = GetComponent<CharacterMotionSystemBehaviour>().CharacterMotionSystem;

            
            // The spine bend read at Start is restored whenever no radio is equipped, and it also
            // sets how fast the bend changes.
            _cachedSpineBend = _grounder.spineBend;
            _weightLerper = new FloatLerper(false);
        }

        private void Update()
        {
            StateSettings activeStateSettings = null;
            for (int i = 0; i < _settings.Count; ++i)
            {
                if (_settings[i].stateType == _motionSystem.ActiveState.GetType().FullName)
                {
                    activeStateSettings = _settings[i];
                    break;
                }
            }

            float targetWeight = activeStateSettings != null ? 1 : 0;
            // Blend time scales with the remaining distance, so a weight of 0.5 heading to 1
            // blends over 0.5 × 0.2 = 0.1 s. The 0.001 floor keeps the time above zero when the
            // weight is already at its target.
            _weightLerper.BlendTo(targetWeight, Mathf.Clamp(Mathf.Abs(targetWeight - _weightLerper.Value), 0.001f, 1) * _blendTime);

            _weightLerper.OnUpdate(Time.deltaTime);

            _grounder.weight = _weightLerper.Value;

            if (activeStateSettings != null)
            {
                _grounder.solver.maxStep = activeStateSettings.grounderMaxStep;
            }

            if (_radioBehaviour != null)
            {
                float endSpineBendValue = _radioBehaviour.IsRadioEquipped() ? 0 : _cachedSpineBend;
                // The rate is the cached bend per 0.2 s, so a full change in either direction
                // takes 0.2 s.
                _grounder.spineBend = Mathf.MoveTowards(_grounder.spineBend, endSpineBendValue, _cachedSpineBend / _blendTime * Time.deltaTime);
            }
        }
    }
}
