/*
 * Drives the left-hand effector and left-arm bend constraint of a FinalIK FullBodyBipedIK from
 * Animator state. Start hashes every configured state name. Each Update fades the IK out unless
 * the current type is Torch or Book and the animator is in a state listed for IKEnableLayer. It
 * then runs through the matching settings array, where any entry whose own layer is in one of its
 * states eases the weight toward its maxWeight and moves IKTarget and IKBendGoal toward its goal
 * pose. The resulting weight goes to the effector's position and rotation and, scaled by the layer
 * weight, to the bend constraint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RootMotion.FinalIK;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(Grounder))]
    public class TorchIKControllerBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Selects which settings array Update uses; None makes Update fade the IK weight to zero.
        /// </summary>
        public IkType currentIkType;

        /// <summary>
        /// Animator layer whose state gates the IK as a whole and whose layer weight scales the
        /// bend constraint.
        /// </summary>
        [SerializeField]
        private int IKEnableLayer = 1;
        /// <summary>
        /// Matched after hashing against the current state's short name hash or the active
        /// transition's name hash.
        /// </summary>
        [SerializeField]
        public List<string> _IKEnabledStates;
        List<int> _IKEnabledStatesHashed;

        [SerializeField]
        public IkSettings[] _torchIkSettings;
        [SerializeField]
        public IkSettings[] _bookIkSettings;

        IkSettings[] _activeIKSettings;

        [SerializeField]
        public Transform IKTarget, IKBendGoal;
        /// <summary>
        /// Blends between each entry's A and B goals: 0 gives A, 1 gives B, and values in between
        /// interpolate.
        /// </summary>
        [SerializeField]
        private float torchABBlend;
        /// <summary>
        /// Linear decay rate per second; with the default 2, a weight of 1 reaches 0 in half a
        /// second.
        /// </summary>
        [SerializeField]
        private float weightToZeroSpeed = 2f;

        [SerializeField]
        private float newPositionsBlendSpeed = 1f;

        private FullBodyBipedIK _fullBodyBipedIK;
        private Animator _animator;
        /// <summary>
        /// Current IK weight, kept across frames so that fading in and out is continuous.
        /// </summary>
        private float targetWeight;
        private Vector3 _IKTargetPosBlend;
        private Quaternion _IKTargetEulerBlend;
        private Vector3 _BendTargetPosBlend;
        private IKConstraintBend _bendConstraint;

        /// <summary>
        /// One pose entry, active only while its own _layerToCheck is in one of its listed states
        /// or transitions.
        /// </summary>
        [System.Serializable]
        public class IkSettings
        {
            [SerializeField]
            public List<string> _enabledStates;
            /// <summary>
            /// Filled in Start from _enabledStates and not serialized, so it is rebuilt on every
            /// run.
            /// </summary>
            [System.NonSerialized]
            public List<int> _enabledStatsHashed;
            public int _layerToCheck;

            public Vector3 _handPositionGoalA;
            public Vector3 _handPositionGoalB;

            public Vector3 _handRotationGoalA;
            public Vector3 _handRotationGoalB;

            public Vector3 _bendPositionGoal;

            public float maxWeight;

            public bool _drawDebug;

            public float weightChangeSpeed = 2f;

        }

        public enum IkType { Torch, Book, None }
        /// <summary>
        /// Requires FullBodyBipedIK and Animator on the same GameObject, and must finish hashing
        /// before Update compares any hashes.
        /// </summary>
        void Start()
        {
            _fullBodyBipedIK = GetComponent<FullBodyBipedIK>();
            _bendConstraint = _fullBodyBipedIK.solver.GetBendConstraint(FullBodyBipedChain.LeftArm);
            _animator = GetComponent<Animator>();

            _IKEnabledStatesHashed = new List<int>();

            for (int m = 0; m < _IKEnabledStates.Count; m++)
            {
                _IKEnabledStatesHashed.Add(Animator.StringToHash(_IKEnabledStates[m]));
            }

            for (int m = 0; m < _torchIkSettings.Length; m++)
            {
                _torchIkSettings[m]._enabledStatsHashed = new List<int>();

                for (int n = 0; n < _torchIkSettings[m]._enabledStates.Count; n++)
                {
                    _torchIkSettings[m]._enabledStatsHashed.Add(Animator.StringToHash(_torchIkSettings[m]._enabledStates[n]));
                }
            }

            for (int m = 0; m < _bookIkSettings.Length; m++)
            {
                _bookIkSettings[m]._enabledStatsHashed = new List<int>();

                for (int n = 0; n < _bookIkSettings[m]._enabledStates.Count; n++)
                {
                    _bookIkSettings[m]._enabledStatsHashed.Add(Animator.StringToHash(_bookIkSettings[m]._enabledStates[n]));
                }
            }
        }

        public IEnumerator setIkType(IkType _ikTypeToUse)
        {
            yield return new WaitForEndOfFrame();            
        }

        /// <summary>
        /// True when IKEnableLayer's current state or active transition hash is in the global
        /// enabled list.
        /// </summary>
        private bool inIKEnabledState()
        {
            var st = _animator.GetCurrentAnimatorStateInfo(IKEnableLayer);
            var tt = _animator.GetAnimatorTransitionInfo(IKEnableLayer);

            if (_IKEnabledStatesHashed.Contains(st.shortNameHash) || _IKEnabledStatesHashed.Contains(tt.nameHash))
            {
                return true;
            }

            return false;
        }

        void Update()
        {
            // Fading path: weight falls linearly and is clamped to 0..1, and the target transforms
            // are left where they were.
            if (currentIkType == IkType.None || !inIKEnabledState())
            {
                targetWeight -= Time.deltaTime * weightToZeroSpeed;
                targetWeight = Mathf.Clamp01(targetWeight);
                _fullBodyBipedIK.solver.leftHandEffector.positionWeight = targetWeight;
                _fullBodyBipedIK.solver.leftHandEffector.rotationWeight = targetWeight;
                _bendConstraint.weight = targetWeight * _animator.GetLayerWeight(IKEnableLayer);

                return;
            }

            if (currentIkType == IkType.Book)
            {
                _activeIKSettings = _bookIkSettings;
            }
            else if (currentIkType == IkType.Torch)
            {
                _activeIKSettings = _torchIkSettings;
            }

            bool validStateFound = false;

            // Every matching entry applies its own blend in array order, so when several match,
            // the last one has the final say on the pose.
            for (int i = 0; i < _activeIKSettings.Length; i++)
            {
                var st = _animator.GetCurrentAnimatorStateInfo(_activeIKSettings[i]._layerToCheck);
                var tt = _animator.GetAnimatorTransitionInfo(_activeIKSettings[i]._layerToCheck);

                if (_activeIKSettings[i]._enabledStatsHashed.Contains(st.shortNameHash) || _activeIKSettings[i]._enabledStatsHashed.Contains(tt.nameHash))
                {
                    validStateFound = true;

                    // Exponential easing: with dt 0.02 and speed 2, t is 0.04, so from 0 toward
                    // maxWeight 1 the weight becomes 0.04, then 0.0784, and so on.
                    targetWeight = Mathf.Lerp(targetWeight, _activeIKSettings[i].maxWeight, Time.deltaTime * _activeIKSettings[i].weightChangeSpeed);

                    _IKTargetPosBlend = Vector3.Lerp(_activeIKSettings[i]._handPositionGoalA, _activeIKSettings[i]._handPositionGoalB, torchABBlend);
                    IKTarget.localPosition = Vector3.Lerp(IKTarget.localPosition, _IKTargetPosBlend, Time.deltaTime * newPositionsBlendSpeed);

                    _IKTargetEulerBlend = Quaternion.Euler(Vector3.Lerp(_activeIKSettings[i]._handRotationGoalA, _activeIKSettings[i]._handRotationGoalB, torchABBlend));
                    IKTarget.localRotation = Quaternion.Lerp(IKTarget.localRotation, _IKTargetEulerBlend, Time.deltaTime * newPositionsBlendSpeed);

                    _BendTargetPosBlend = _activeIKSettings[i]._bendPositionGoal;
                    IKBendGoal.localPosition = Vector3.Lerp(IKBendGoal.localPosition, _BendTargetPosBlend, Time.deltaTime * newPositionsBlendSpeed);
                }
            }

            // No entry matched, so the weight decays at the same linear rate as the fading path.
            if (!validStateFound)
            {
                targetWeight -= Time.deltaTime * weightToZeroSpeed;
                targetWeight = Mathf.Clamp01(targetWeight);
            }

            _fullBodyBipedIK.solver.leftHandEffector.positionWeight = targetWeight;
            _fullBodyBipedIK.solver.leftHandEffector.rotationWeight = targetWeight;
            // Only the bend weight is scaled: a weight of 0.8 with layer weight 0.5 gives 0.4 for
            // the bend, while the effector weights stay 0.8.
            _bendConstraint.weight = targetWeight * _animator.GetLayerWeight(IKEnableLayer);
        }

        /// <summary>
        /// Draws only the torch entries with _drawDebug set, placing the goals relative to this
        /// object's transform.
        /// </summary>
        void OnDrawGizmos()
        {
            for (int i = 0; i < _torchIkSettings.Length; i++)
            {
                if (_torchIkSettings[i]._drawDebug)
                {
                    Gizmos.color = Color.green;
                    Gizmos.DrawWireCube(transform.TransformPoint(_torchIkSettings[i]._handPositionGoalA), Vector3.one * .1f);

                    Gizmos.color = Color.blue;
                    Gizmos.DrawWireCube(transform.TransformPoint(_torchIkSettings[i]._handPositionGoalB), Vector3.one * .1f);

                    Gizmos.color = Color.white;
                    Gizmos.DrawWireSphere(transform.TransformPoint(_torchIkSettings[i]._bendPositionGoal), .1f);
                }
            }
        }
    }
}
