// Stand-in for UnityEngine.Physics, real and simple: queries test the bounds of the enabled colliders of active objects
// (a ray against each box; a sphere or capsule cast against the box grown by the caster's own box) and report the nearest
// hit; a collider the query starts inside is not hit, as in Unity. Each frame, trigger pairs whose bounds overlap get
// OnTriggerEnter/Stay/Exit. The layer collision table and IgnoreCollision keep what they are given.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Physics
    {
        public const int AllLayers = ~0;
        const int DefaultRaycastLayers = ~(1 << 2);

        static readonly int[] ignoredLayers = new int[32];
        static readonly List<Collider[]> ignoredPairs = new List<Collider[]>();
        static readonly Dictionary<string, MethodInfo> handlers = new Dictionary<string, MethodInfo>();
        static List<Collider[]> touching = new List<Collider[]>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            RaycastHit hitInfo;
            return Cast(origin, Vector3.zero, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(origin, Vector3.zero, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Cast(ray.origin, Vector3.zero, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The sphere is treated as a cube of side 2 * radius, so it also hits a box's corner
            // region that a real sphere would pass.
            return Cast(origin, new Vector3(radius, radius, radius), direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 half = (point2 - point1) * 0.5f;
            Vector3 reach = new Vector3(Mathf.Abs(half.x) + radius, Mathf.Abs(half.y) + radius, Mathf.Abs(half.z) + radius);
            return Cast(point1 + half, reach, direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            ignoredPairs.RemoveAll(p => p[0].destroyed || p[1].destroyed || Same(p, collider1, collider2));
            if (ignore) ignoredPairs.Add(new[] { collider1, collider2 });
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                ignoredLayers[layer1] |= 1 << layer2;
                ignoredLayers[layer2] |= 1 << layer1;
            }
            else
            {
                ignoredLayers[layer1] &= ~(1 << layer2);
                ignoredLayers[layer2] &= ~(1 << layer1);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2) { return (ignoredLayers[layer1] & (1 << layer2)) != 0; }

        // ---- queries ----

        static bool Cast(Vector3 origin, Vector3 reach, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query)
        {
            hitInfo = new RaycastHit();
            direction = direction.normalized;
            bool found = false;
            foreach (Collider c in Colliders())
            {
                // UseGlobal counts as Collide here, unlike Unity, which follows
                // Physics.queriesHitTriggers for it.
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && query == QueryTriggerInteraction.Ignore)) continue;
                Bounds b = c.bounds;
                float distance;
                Vector3 normal;
                if (!Slab(new Bounds(b.center, b.size + reach * 2f), origin, direction, out distance, out normal)) continue;
                if (distance > maxDistance || (found && distance >= hitInfo.distance)) continue;
                found = true;
                hitInfo = new RaycastHit { point = b.ClosestPoint(origin + direction * distance), normal = normal, distance = distance, collider = c };
            }
            return found;
        }

        // Where the ray enters the box and the normal of the face it enters by; false when it misses or starts inside.
        static bool Slab(Bounds b, Vector3 origin, Vector3 direction, out float distance, out Vector3 normal)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            Vector3 lo = b.min, hi = b.max;
            distance = 0f;
            normal = Vector3.zero;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis), d = Axis(direction, axis), l = Axis(lo, axis), h = Axis(hi, axis);
                if (Math.Abs(d) < 1e-8f)
                {
                    if (o < l || o > h) return false;
                    continue;
                }
                float t0 = Math.Min((l - o) / d, (h - o) / d), t1 = Math.Max((l - o) / d, (h - o) / d);
                if (t0 > near)
                {
                    near = t0;
                    normal = (axis == 0 ? Vector3.right : axis == 1 ? Vector3.up : Vector3.forward) * -Math.Sign(d);
                }
                far = Math.Min(far, t1);
            }
            distance = near;
            return near >= 0f && near <= far;
        }

        static float Axis(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        static List<Collider> Colliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (Object o in Engine.FindObjects(typeof(Collider)))
                if (((Collider)o).enabled) found.Add((Collider)o);
            return found;
        }

        static bool Same(Collider[] pair, Collider a, Collider b)
        {
            return (ReferenceEquals(pair[0], a) && ReferenceEquals(pair[1], b)) || (ReferenceEquals(pair[0], b) && ReferenceEquals(pair[1], a));
        }

        static bool Ignored(Collider a, Collider b)
        {
            return GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer) || ignoredPairs.Exists(p => Same(p, a, b));
        }

        // The controller stands on a solid collider whose top is within skinWidth of its bottom, or above it but
        // below its middle, and that overlaps its bounds across x and z.
        internal static bool Grounded(CharacterController controller)
        {
            Bounds own = controller.bounds;
            float bottom = own.min.y;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || Ignored(controller, c) || Under(c.transform, controller.transform)) continue;
                Bounds b = c.bounds;
                if (b.max.y >= bottom - controller.skinWidth && b.max.y < own.center.y && b.min.y <= bottom
                    && b.min.x <= own.max.x && b.max.x >= own.min.x && b.min.z <= own.max.z && b.max.z >= own.min.z) return true;
            }
            return false;
        }

        /// <summary>How far up the controller must go to stand on the highest solid top it passed through since its bottom was at previousBottom.</summary>
        internal static float Landing(CharacterController controller, float previousBottom)
        {
            Bounds own = controller.bounds;
            float lift = 0f;
            foreach (Collider c in Colliders())
            {
                if (c.isTrigger || Ignored(controller, c) || Under(c.transform, controller.transform)) continue;
                Bounds b = c.bounds;
                if (b.max.y <= previousBottom + controller.skinWidth && b.max.y > own.min.y
                    && b.min.x <= own.max.x && b.max.x >= own.min.x && b.min.z <= own.max.z && b.max.z >= own.min.z) lift = Mathf.Max(lift, b.max.y - own.min.y);
            }
            return lift;
        }

        static bool Under(Transform t, Transform root)
        {
            for (; t != null; t = t.parent)
                if (t == root) return true;
            return false;
        }

        // ---- bodies ----

        // A body that is not kinematic moves by its velocity; gravity and collisions are not simulated.
        internal static void MoveBodies(float deltaTime)
        {
            foreach (Object found in Engine.FindObjects(typeof(Rigidbody)))
            {
                Rigidbody body = (Rigidbody)found;
                if (!body.isKinematic) body.transform.position += body.velocity * deltaTime;
            }
        }

        // ---- triggers ----

        // Unity's rule: at least one of the pair is a trigger and one of them moves (a Rigidbody or a CharacterController).
        internal static void UpdateTriggers()
        {
            List<Collider> all = Colliders();
            Bounds[] bounds = all.ConvertAll(c => c.bounds).ToArray();
            Rigidbody[] bodies = all.ConvertAll(c => c.AttachedRigidbody()).ToArray();
            List<Collider[]> now = new List<Collider[]>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null && !(a is CharacterController) && !(b is CharacterController)) continue;
                    if (a.gameObject == b.gameObject || (bodies[i] != null && bodies[i] == bodies[j]) || Ignored(a, b)) continue;
                    if (bounds[i].Intersects(bounds[j])) now.Add(new[] { a, b });
                }
            List<Collider[]> before = touching;
            touching = now;
            foreach (Collider[] pair in before)
                if (!now.Exists(p => Same(p, pair[0], pair[1]))) Send(pair, "OnTriggerExit");
            foreach (Collider[] pair in now)
                Send(pair, before.Exists(p => Same(p, pair[0], pair[1])) ? "OnTriggerStay" : "OnTriggerEnter");
        }

        static void Send(Collider[] pair, string message)
        {
            Deliver(pair[0], pair[1], message);
            Deliver(pair[1], pair[0], message);
        }

        // To the collider's object and, when the collider hangs under a Rigidbody, to the Rigidbody's object; disabled
        // MonoBehaviours get it too, as in Unity.
        static void Deliver(Collider to, Collider other, string message)
        {
            if (to.destroyed || !to.gameObject.activeInHierarchy) return;
            List<GameObject> targets = new List<GameObject> { to.gameObject };
            Rigidbody body = to.AttachedRigidbody();
            if (body != null && body.gameObject != to.gameObject) targets.Add(body.gameObject);
            foreach (GameObject target in targets)
                foreach (Component c in target.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    MethodInfo method = mb == null || mb.destroyed || !mb.awoken ? null : Handler(mb.GetType(), message);
                    if (method == null) continue;
                    try { method.Invoke(mb, new object[] { other }); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                }
        }

        static MethodInfo Handler(Type type, string message)
        {
            string key = type.FullName + ":" + message;
            MethodInfo found;
            if (handlers.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, new[] { typeof(Collider) }, null);
            handlers[key] = found;
            return found;
        }

        internal static void Reset()
        {
            Array.Clear(ignoredLayers, 0, ignoredLayers.Length);
            ignoredPairs.Clear();
            touching.Clear();
            handlers.Clear();
        }
    }
}
