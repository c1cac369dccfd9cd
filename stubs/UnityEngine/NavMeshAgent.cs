// Stand-in for UnityEngine.NavMeshAgent (pre-5.5 namespace): plain, there is no navmesh and the agent does not move.
// It keeps its settings and destination; remainingDistance and desiredVelocity are straight-line, from the position.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        Vector3 destination;

        public float speed { get; set; } = 3.5f;

        public float stoppingDistance { get; set; }

        public int avoidancePriority { get; set; } = 50;

        public bool updatePosition { get; set; } = true;

        public bool updateRotation { get; set; } = true;

        public Vector3 velocity { get; set; }

        public bool isOnNavMesh { get; internal set; }

        public bool hasPath { get; private set; }

        public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0f; } }

        public Vector3 desiredVelocity
        {
            get { return hasPath && remainingDistance > stoppingDistance ? (destination - transform.position).normalized * speed : Vector3.zero; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled || !isOnNavMesh) return false;
            destination = target;
            hasPath = true;
            return true;
        }

        public void ResetPath() { hasPath = false; }
    }
}
