/*
 * Drives a LookAtIK solver toward a target chosen by a subclass, smoothing both the look point and
 * the IK weight. Awake wires the named head, optional spine and eye bones into the solver and
 * points it at a child "Look Target" object that it creates. Each Update asks
 * DetermineLookAtTarget for a target only when all enabled conditions pass. The target is used
 * only if it is within range and viewing angle; otherwise the look point returns to an idle point
 * in front of the character with weight 0. The smoothed point is written to the child object, and
 * the smoothed weight to the solver.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(RootMotion.FinalIK.LookAtIK))]
    public abstract class HeadLookControllerBehaviour : MonoBehaviour
    {
        [Header("Head Look Settings")]
        [SerializeField]
        private Vector3 _lookAtIdleOffset = new Vector3(0, 1.7f, 1);

        [SerializeField]
        private float _lookAtRange = 10;

        [SerializeField]
        private float _maxLookAngle = 80;

        [Header("IK Settings")]
        [SerializeField]
        private string _headName = "Rig_Adam_Head";

        /// <summary>
        /// When false, the solver gets an empty spine array, so only the head and eyes turn.
        /// </summary>
        [SerializeField]
        private bool _spline = true;

        [SerializeField]
        private string _spineName = "Rig_Adam_Spine";

        [SerializeField]
        private string _spine1Name = "Rig_Adam_Spine1";

        [SerializeField]
        private string _leftEyeName = "Rig_Adam_LeftEye";

        [SerializeField]
        private string _rightEyeName = "Rig_Adam_RightEye";

        [SerializeField]
        [Header("IK Weights")]
        private float _bodyWeight = 0.35f;

        [SerializeField]
        private float _headWeight = 0.8f;

        [SerializeField]
        private float _eyeWeight = 1.0f;

        [SerializeField]
        private Condition[] _enabledConditions;

        /// <summary>
        /// A null array passes, and an empty array passes too; otherwise every condition must pass.
        /// </summary>
        private bool PassesConditions
        {
            get
            {
                if (_enabledConditions == null)
                {
                    return true;
                }

                for (int i = 0; i < _enabledConditions.Length; ++i)
                {
                    if (!(_enabledConditions[i].Passes))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        protected Transform _transform;

        private RootMotion.FinalIK.LookAtIK _lookAtIk;

        private Transform _lookAtTargetTransform;

        private Vector3SmoothDampWrapper _lookAtTargetWrapper;

        private SmoothDampWrapper _weightWrapper;

        private ILookTarget _currentLookAt;

        /// <summary>
        /// Built in Awake from the idle offset. LookAtTarget returns this point when no current
        /// target is set.
        /// </summary>
        public ILookTarget _defaultLookAt;

        public bool HasTarget
        {
            get { return _currentLookAt != null; }
        }

        public Vector3 LookAtTarget
        {
            get { return _currentLookAt != null ? _currentLookAt.Position : _defaultLookAt.Position; }
        }

        protected virtual void Awake()
        {
            _transform = transform;

            _defaultLookAt = new TransformLookTarget(_transform, _lookAtIdleOffset);

            _lookAtIk = GetComponent<RootMotion.FinalIK.LookAtIK>();
            // Each bone is looked up by name anywhere under this object's hierarchy.
            _lookAtIk.solver.head = new RootMotion.FinalIK.IKSolverLookAt.LookAtBone(transform.FindChildRecursive(_headName));

            if (_spline)
            {
                _lookAtIk.solver.spine = new RootMotion.FinalIK.IKSolverLookAt.LookAtBone[]
                    {
                        new RootMotion.FinalIK.IKSolverLookAt.LookAtBone(transform.FindChildRecursive(_spineName)),
                        new RootMotion.FinalIK.IKSolverLookAt.LookAtBone(transform.FindChildRecursive(_spine1Name))
                    };
            }
            else
            {
                _lookAtIk.solver.spine = new RootMotion.FinalIK.IKSolverLookAt.LookAtBone[]
                    {
                        // Should preferably just use a normal LookAtIK in this case
                    };
            }

            _lookAtIk.solver.eyes = new RootMotion.FinalIK.IKSolverLookAt.LookAtBone[]
                {
                    new RootMotion.FinalIK.IKSolverLookAt.LookAtBone(transform.FindChildRecursive(_leftEyeName)),
                    new RootMotion.FinalIK.IKSolverLookAt.LookAtBone(transform.FindChildRecursive(_rightEyeName))
                };

            _lookAtIk.solver.bodyWeight = _bodyWeight;
            _lookAtIk.solver.headWeight = _headWeight;
            _lookAtIk.solver.eyesWeight = _eyeWeight;

            // Update moves this child to the smoothed target each frame. Starting the solver at
            // weight 0 keeps the head still until a target appears.
            GameObject newTargetTransform = new GameObject("Look Target");
            newTargetTransform.transform.parent = transform;
            _lookAtTargetTransform = newTargetTransform.transform;
            _lookAtIk.solver.target = _lookAtTargetTransform;
            _lookAtIk.solver.IKPositionWeight = 0;

            // Both wrappers are seeded with their current values, the idle point and weight 0, so
            // smoothing starts from those.
            _lookAtTargetWrapper = new Vector3SmoothDampWrapper(0.5f);
            _lookAtTargetWrapper.SetValue(LookAtTarget);

            _weightWrapper = new SmoothDampWrapper(0.5f);
            _weightWrapper.SetValue(0);
        }

        protected abstract void DetermineLookAtTarget(out ILookTarget targetLookAt, out float targetWeight);

        /// <summary>
        /// With the defaults, a point 4 m away and 30° off forward passes, while one 12 m away or
        /// 90° to the side fails. Both distance and angle are measured from the character's own
        /// position.
        /// </summary>
        protected virtual bool IsValidLookAtPosition(Vector3 lookAt)
        {
            if (Vector3.Distance(_transform.position, lookAt) > _lookAtRange)
            {
                return false;
            }

            if (Vector3.Angle(_transform.forward, lookAt - _transform.position) > _maxLookAngle)
            {
                return false;
            }

            return true;
        }

        protected virtual void Update()
        {
            ILookTarget targetLookAt = null;
            float targetWeight = 0;

            if (PassesConditions)
            {
                DetermineLookAtTarget(out targetLookAt, out targetWeight);
            }

            // _currentLookAt keeps the subclass's pick even if the range check below rejects it,
            // so HasTarget can be true while the head eases back to idle.
            _currentLookAt = targetLookAt;

            if (targetLookAt != null && IsValidLookAtPosition(targetLookAt.Position))
            {
                _lookAtTargetWrapper.SetTarget(targetLookAt.Position);
                _weightWrapper.SetTarget(targetWeight);
            }
            else
            {
                // For a missing or rejected target, the weight fades to 0 while the look point
                // glides back to the idle point.
                _lookAtTargetWrapper.SetTarget(_defaultLookAt.Position);
                _weightWrapper.SetTarget(0);
            }

            _lookAtTargetWrapper.OnUpdate();
            _weightWrapper.OnUpdate();

            _lookAtTargetTransform.position = _lookAtTargetWrapper.Value;
            // Clamps the smoothed weight into 0–1 before handing it to the solver.
            _lookAtIk.solver.IKPositionWeight = Mathf.Clamp01(_weightWrapper.Value);
        }
    }
}
