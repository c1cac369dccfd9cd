/*
 * Scales the NavMeshAgent's speed with the distance left on its path, so it moves slowly near the
 * destination and fast far from it.
 */
using UnityEngine;

namespace Dravotec.AV_Origin
{
    [RequireComponent(typeof(NavMeshAgent))]
    public class NavMeshAgentDistanceBasedSpeed : MonoBehaviour
    {
        const float _minSpeedDistance = 3f;
        const float _maxSpeedDistance = 8f;
        const float _minSpeed = 1.5f;
        const float _maxSpeed = 7f;

        NavMeshAgent _navMeshAgent;

        void Awake()
        {
            _navMeshAgent = GetComponent<NavMeshAgent>();
        }

        void Update()
        {
            // remainingDistance is only used while the agent is enabled, on the mesh and has a
            // path.
            if (_navMeshAgent != null && _navMeshAgent.isActiveAndEnabled && _navMeshAgent.isOnNavMesh && _navMeshAgent.hasPath)
            {
                // The divisor 5 spans 3 to 8. Example: a remaining distance of 5.5 gives 0.5 and a
                // speed of 4.25; 3 or less gives 1.5, and 8 or more gives 7.
                _navMeshAgent.speed = Mathf.Lerp(_minSpeed, _maxSpeed, Mathf.Clamp01((_navMeshAgent.remainingDistance - _minSpeedDistance) / 5f));
            }
        }
    }
}
