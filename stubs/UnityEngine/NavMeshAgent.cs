// Stand-in for UnityEngine.NavMeshAgent (pre-5.5 namespace): there is no navmesh and no path finding; the whole world
// counts as walkable. Once the frame's Updates have run, an enabled agent with a destination moves straight toward it
// at its speed and stops there; a disabled agent loses its path; remainingDistance and desiredVelocity are straight-line, from the position.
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

        public bool isOnNavMesh { get { return isActiveAndEnabled; } }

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

        internal static void MoveAgents()
        {
            foreach (GameObject go in Engine.LiveObjects())
            foreach (NavMeshAgent agent in go.GetComponents<NavMeshAgent>())
            {
                if (!agent.isActiveAndEnabled) agent.hasPath = false;
                if (!agent.hasPath || !agent.updatePosition) continue;
                Vector3 position = agent.transform.position;
                Vector3 toGo = agent.destination - position;
                float stride = agent.speed * Time.deltaTime;
                Vector3 step = toGo.magnitude <= stride ? toGo : toGo.normalized * stride;
                agent.velocity = Time.deltaTime > 0f ? step / Time.deltaTime : Vector3.zero;
                agent.transform.position = position + step;
            }
        }
    }
}
