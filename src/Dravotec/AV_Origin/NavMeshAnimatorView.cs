/*
 * Assigns a chosen controller to the character's animator at Start, then feeds the NavMeshAgent's
 * velocity magnitude into its "Speed" float every LateUpdate.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(NavMeshAgent))]
    public class NavMeshAnimatorView : MonoBehaviour
    {
        const string _animatorSpeedParamName = "Speed";

        [SerializeField]
        RuntimeAnimatorController _animatorController;

        Animator _animator;

        NavMeshAgent _navMeshAgent;

        void Start()
        {
            _animator = GetComponent<Animator>();

            if(_animator == null)
            {
                // Falls back to an animator on a child, for models nested under the agent object.
                _animator = GetComponentInChildren<Animator>();
            }

            _navMeshAgent = GetComponent<NavMeshAgent>();

            if (_animator != null)
            {
                _animator.runtimeAnimatorController = _animatorController;
                // With root motion off, the agent alone moves the object and the animation only
                // plays.
                _animator.applyRootMotion = false;
            }
        }

        void LateUpdate()
        {
            // Without an animator nothing is written; the agent is assumed present because the
            // component is required.
            if (_animator)
            {
                _animator.SetFloat(_animatorSpeedParamName, _navMeshAgent.velocity.magnitude);
            }
        }
    }
}
