// Stand-in for Unity's physics and navigation: axis-aligned box colliders, raycasts, trigger and
// collision messages, plain rigidbodies and a NavMeshAgent that walks straight on x/z. Written from
// the scripts' calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        private static int nextId;
        [NonSerialized] internal int id = ++nextId;
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }

        internal virtual bool Bounds(out Vector3 min, out Vector3 max) { min = max = transform.position; return false; }

        internal bool Live { get { return enabled && !destroyed && gameObject.inScene && gameObject.activeInHierarchy; } }
    }

    /// <summary>Its box sits at its object's position; rotation and scale are left out.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override bool Bounds(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position + center;
            min = c - size / 2;
            max = c + size / 2;
            return true;
        }
    }

    public class Collision
    {
        public Collider collider;

        public GameObject gameObject { get { return collider.gameObject; } }

        public Transform transform { get { return collider.transform; } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1;

        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity = velocity + force * Engine.FrameTime / mass;
        }
    }

    /// <summary>Walks its object straight toward the destination on x/z at its speed.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public bool updateRotation = true;
        internal Vector3 destination;
        internal bool hasDestination;

        /// <summary>
        /// True whenever the agent is enabled, while Unity checks that the agent actually stands on
        /// a baked navigation mesh.
        /// </summary>
        public bool isOnNavMesh { get { return enabled; } }

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasDestination = true;
            // Always true here, while Unity returns false when no path can be requested.
            return true;
        }

        internal void Move()
        {
            if (!enabled || !hasDestination || !gameObject.activeInHierarchy) return;
            Vector3 position = transform.position;
            Vector3 toTarget = new Vector3(destination.x - position.x, 0, destination.z - position.z);
            float step = speed * Time.deltaTime, distance = toTarget.magnitude;
            if (distance < 1e-4f || step <= 0) return;
            if (updateRotation) transform.rotation = Quaternion.LookRotation(toTarget);
            // Speed is reached at once and the agent stops exactly at the destination; Unity's
            // agents accelerate, keep a stopping distance and follow a path.
            transform.position = position + toTarget.normalized * Math.Min(step, distance);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity);
        }

        /// <summary>The nearest live collider that the ray enters; a ray starting inside a box misses it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider collider in Engine.colliders)
            {
                if (!collider.Live || !collider.Bounds(out Vector3 min, out Vector3 max)) continue;
                if (!Enter(origin, dir, min, max, out float distance, out Vector3 normal) || distance > best) continue;
                best = distance;
                found = true;
                hitInfo = new RaycastHit { collider = collider, distance = distance, point = origin + dir * distance, normal = normal };
            }
            return found;
        }

        private static bool Enter(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float distance, out Vector3 normal)
        {
            float[] o = { origin.x, origin.y, origin.z }, d = { dir.x, dir.y, dir.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int axis = -1;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) { distance = 0; normal = Vector3.zero; return false; }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tEnter) { tEnter = near; axis = i; sign = d[i] > 0 ? -1 : 1; }
                tExit = Math.Min(tExit, far);
            }
            distance = tEnter;
            float[] n = new float[3];
            if (axis >= 0) n[axis] = sign;
            normal = new Vector3(n[0], n[1], n[2]);
            return axis >= 0 && tEnter > 0 && tEnter <= tExit;
        }

        /// <summary>Moves bodies and agents, then sends trigger and collision messages for overlapping boxes, and
        /// OnTriggerExit for a trigger pair that no longer overlaps.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.bodies.ToArray())
            {
                if (body.isKinematic || body.destroyed || !body.gameObject.activeInHierarchy) continue;
                if (body.useGravity) body.velocity = body.velocity + Vector3.down * 9.81f * Time.deltaTime;
                // Bodies only fall and drift here: angular velocity, drag and contact response are
                // left out, so bodies pass through each other, unlike Unity, which pushes
                // colliding bodies apart.
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }
            foreach (NavMeshAgent agent in Engine.agents.ToArray()) agent.Move();

            List<Collider> live = new List<Collider>();
            foreach (Collider c in Engine.colliders) if (c.Live) live.Add(c);
            Dictionary<long, (Collider, Collider)> now = new Dictionary<long, (Collider, Collider)>();
            List<(Collider, Collider, bool)> events = new List<(Collider, Collider, bool)>();
            for (int i = 0; i < live.Count; i++)
            {
                Collider a = live[i];
                if (!a.Bounds(out Vector3 aMin, out Vector3 aMax)) continue;
                bool aBody = a.attachedRigidbody != null;
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider b = live[j];
                    if (!aBody && b.attachedRigidbody == null) continue;
                    if (!b.Bounds(out Vector3 bMin, out Vector3 bMax)) continue;
                    if (aMax.x <= bMin.x || bMax.x <= aMin.x || aMax.y <= bMin.y || bMax.y <= aMin.y || aMax.z <= bMin.z || bMax.z <= aMin.z) continue;
                    long key = ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
                    now[key] = (a, b);
                    events.Add((a, b, !Engine.touching.ContainsKey(key)));
                }
            }
            foreach (KeyValuePair<long, (Collider, Collider)> pair in Engine.touching)
            {
                (Collider a, Collider b) = pair.Value;
                if (now.ContainsKey(pair.Key) || !(a.isTrigger || b.isTrigger)) continue;
                Send(a, b, "OnTriggerExit", b);
                Send(b, a, "OnTriggerExit", a);
            }
            Engine.touching = now;
            foreach ((Collider a, Collider b, bool first) in events)
            {
                if (a.isTrigger || b.isTrigger)
                {
                    if (first) { Send(a, b, "OnTriggerEnter", b); Send(b, a, "OnTriggerEnter", a); }
                    Send(a, b, "OnTriggerStay", b);
                    Send(b, a, "OnTriggerStay", a);
                }
                else if (first)
                {
                    Send(a, b, "OnCollisionEnter", new Collision { collider = b });
                    Send(b, a, "OnCollisionEnter", new Collision { collider = a });
                }
            }
        }

        private static void Send(Collider to, Collider other, string message, object argument)
        {
            if (to.destroyed || other.destroyed) return;
            // Disabled or not yet started scripts get no message here, while Unity sends trigger
            // and collision messages to disabled MonoBehaviours too.
            foreach (Component c in to.gameObject.components.ToArray())
                if (c is MonoBehaviour b && b.enabled && b.started) Engine.Call(b, message, argument);
        }
    }
}
