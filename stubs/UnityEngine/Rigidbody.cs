// Stand-in for UnityEngine.Rigidbody: forces change the velocity as Unity reads them (mass is Unity's default 1), and
// a body that is not kinematic moves by its velocity; gravity and collisions are not simulated. The pose is the transform's.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        const float mass = 1f;

        public Vector3 velocity { get; set; }

        public bool isKinematic { get; set; }

        public float drag { get; set; }

        public float angularDrag { get; set; } = 0.05f;

        public Vector3 position { get { return transform.position; } }

        public Quaternion rotation { get { return transform.rotation; } }

        public void AddRelativeForce(Vector3 force, ForceMode mode = ForceMode.Force) { ApplyForce(transform.TransformDirection(force), mode); }

        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode) { ApplyForce(force, mode); }

        void ApplyForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Force ? force * Time.deltaTime / mass : force / mass;
        }

        public void WakeUp() { }
    }
}
