// Stand-in for UnityEngine.Collision: what an OnCollisionEnter/Exit handler reads; plain, no contacts are made.
namespace UnityEngine
{
    public class Collision
    {
        internal Collision(Collider collider) { this.collider = collider; }

        public Collider collider { get; private set; }
    }
}
