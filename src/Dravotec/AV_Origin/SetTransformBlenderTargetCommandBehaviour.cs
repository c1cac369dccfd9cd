/*
 * Assigns _speedMultiplier and then _target to the assigned TransformBlender on each execution. No
 * gameplay state is needed, so it works as soon as the object exists.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    public class SetTransformBlenderTargetCommandBehaviour : CommandBehaviour
    {
        [SerializeField] private TransformBlender _transformBlender = null;
        [SerializeField] private float _target;
        [SerializeField] private float _speedMultiplier = 1f;

        private void Awake()
        {
        }

        protected override void DoExecute()
        {
            _transformBlender.SpeedMultiplier = _speedMultiplier;
            _transformBlender.Target = _target;
        }
    }
}
