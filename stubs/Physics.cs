// Stand-in for Unity's physics and navigation (UnityEngine): rigid bodies without gravity,
// axis-aligned box colliders, raycasts, trigger messages, and a NavMeshAgent that drives straight
// at its destination. Not Unity's physics engine: a plain replacement so the scripts run.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        Vector3 force;

        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force) => force += f;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;

        internal void Step(float dt)
        {
            velocity += force / mass * dt;
            force = Vector3.zero;
            velocity *= Mathf.Clamp(1 - drag * dt, 0, 1);
            transform.position += velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        internal Vector3 Min => transform.position + center - size / 2;
        internal Vector3 Max => transform.position + center + size / 2;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        static List<BoxCollider> Boxes() => Engine.Active<BoxCollider>().Where(b => b.enabled).ToList();

        /// <summary>The nearest solid (non-trigger) box in the mask, leaving out any the ray starts in.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            // Trigger boxes are never hit here, though Unity's raycasts hit triggers by default
            // (Physics.queriesHitTriggers); only box colliders are tested at all.
            foreach (BoxCollider box in Boxes().Where(b => !b.isTrigger && (layerMask & (1 << b.gameObject.layer)) != 0))
            {
                float near = 0, far = maxDistance;
                Vector3 min = box.Min, max = box.Max;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Get(ray.origin, axis), d = Get(ray.direction, axis), lo = Get(min, axis), hi = Get(max, axis);
                    inside &= o > lo && o < hi;
                    if (System.Math.Abs(d) < 1e-8f)
                    {
                        if (o < lo || o > hi) far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (inside || near > far || (hit.collider != null && near >= hit.distance)) continue;
                hit = new RaycastHit { point = ray.origin + ray.direction * near, collider = box, distance = near };
            }
            return hit.collider != null;
        }

        static float Get(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>One fixed step: bodies and agents move, then trigger enter and exit messages go out.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Engine.Active<Rigidbody>()) body.Step(dt);
            foreach (NavMeshAgent agent in Engine.Active<NavMeshAgent>()) agent.Step(dt);
            List<BoxCollider> boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            // Only trigger-with-solid pairs give messages and no Rigidbody is needed; Unity needs
            // a Rigidbody on one side, also messages two overlapping triggers, and sends
            // OnTriggerStay, which never comes here.
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                    if (boxes[i].isTrigger != boxes[j].isTrigger && Overlap(boxes[i], boxes[j])) now.Add((boxes[i], boxes[j]));
            foreach (var (a, b) in now.Except(touching).ToList()) Message(a, b, "OnTriggerEnter");
            foreach (var (a, b) in touching.Except(now).Where(p => p.Item1 && p.Item2).ToList()) Message(a, b, "OnTriggerExit");
            touching = now;
        }

        static void Message(BoxCollider a, BoxCollider b, string message)
        {
            if (a && b) Engine.Send(a.gameObject, message, b);
            if (a && b) Engine.Send(b.gameObject, message, a);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        Vector3 target;
        /// <summary>
        /// Stored only: agents here do no avoidance, so the priority changes no movement, unlike
        /// Unity.
        /// </summary>
        public int avoidancePriority = 50;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool hasPath { get; private set; }
        public Vector3 destination
        {
            get => target;
            set
            {
                target = value;
                hasPath = true;
            }
        }
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, target) : 0;

        internal void Step(float dt)
        {
            Vector3 way = target - transform.position;
            float left = way.magnitude - stoppingDistance;
            if (!hasPath || !enabled || left <= 0) return;
            // Full speed at once and an instant turn to face the way; Unity's agent accelerates
            // and turns at its angularSpeed.
            transform.position += way.normalized * System.Math.Min(speed * dt, left);
            transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0, way.z));
        }
    }
}
