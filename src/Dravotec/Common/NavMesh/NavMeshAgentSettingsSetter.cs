/*
 * On Start, copies two inspector flags onto the required NavMeshAgent, deciding whether the agent
 * itself moves and rotates the transform.
 */
using UnityEngine;

namespace Dravotec.Common.NavMesh
{
    [RequireComponent(typeof(UnityEngine.NavMeshAgent))]
    public class NavMeshAgentSettingsSetter : MonoBehaviour
    {
        [SerializeField]
        private bool updatePosition = true;

        [SerializeField]
        private bool updateRotation = true;

        private void Start()
        {
            NavMeshAgent agent = GetComponent<NavMeshAgent>();
            agent.updatePosition = updatePosition;
            agent.updateRotation = updateRotation;
        }
    }
}
