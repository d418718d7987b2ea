// Stand-in for the Unity engine: plain physics. Rigidbodies integrate their velocity; colliders are
// world-aligned boxes; overlapping pairs send trigger and collision messages, and a moving body is
// pushed out of a solid collider it overlaps. Nothing bounces.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        Vector3 pendingVelocity, pendingAngular;
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7;
        /// <summary>
        /// Stored only: integration and AddTorque ignore it, unlike Unity, where the centre of mass
        /// sets the point the body turns about. collisionDetectionMode below is likewise stored and
        /// never read.
        /// </summary>
        public Vector3 centerOfMass { get; set; }
        public float mass { get; set; } = 1;
        public float drag { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => AddTorque(rotation * torque, mode);
        public void AddForce(Vector3 force, ForceMode mode) => pendingVelocity += Change(force, mode);
        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) => pendingAngular += Change(torque, mode);

        Vector3 Change(Vector3 f, ForceMode mode)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: return f / mass * dt;
                case ForceMode.Acceleration: return f * dt;
                case ForceMode.Impulse: return f / mass;
                default: return f;
            }
        }

        internal void Integrate(float dt)
        {
            if (isKinematic) { pendingVelocity = pendingAngular = Vector3.zero; return; }
            Vector3 v = velocity + pendingVelocity;
            if (useGravity) v += Physics.gravity * dt;
            v *= Mathf.Clamp01(1 - drag * dt);
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0;
            Vector3 w = Vector3.ClampMagnitude((angularVelocity + pendingAngular) * Mathf.Clamp01(1 - 0.05f * dt), maxAngularVelocity);
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0;
            velocity = v;
            angularVelocity = w;
            pendingVelocity = pendingAngular = Vector3.zero;
            position += v * dt;
            if (w.sqrMagnitude > 0) rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * rotation;
        }
    }

    public struct Bounds
    {
        public Vector3 min, max;
        public Vector3 center => (min + max) / 2;
        public Vector3 size => max - min;
        public bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
    }

    public class Collider : Component
    {
        /// <summary>Set while an animator's pose takes this body out of play.</summary>
        internal bool outOfPlay;
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb && rb) return rb;
                return null;
            }
        }
        /// <summary>The half size, in local units, of the box this collider stands for.</summary>
        internal virtual Vector3 LocalHalf => new Vector3(0.5f, 0.5f, 0.5f);
        internal virtual Vector3 LocalCenter => Vector3.zero;

        public Bounds bounds
        {
            get
            {
                Vector3 c = transform.TransformPoint(LocalCenter);
                Vector3 h = Vector3.Scale(LocalHalf, transform.lossyScale);
                Quaternion r = transform.rotation;
                Vector3 ext = Vector3.zero;
                foreach (var axis in new[] { Vector3.right * h.x, Vector3.up * h.y, Vector3.forward * h.z })
                {
                    Vector3 a = r * axis;
                    ext += new Vector3(Math.Abs(a.x), Math.Abs(a.y), Math.Abs(a.z));
                }
                return new Bounds { min = c - ext, max = c + ext };
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalHalf => size / 2;
        internal override Vector3 LocalCenter => center;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override Vector3 LocalHalf => Vector3.one * radius;
        internal override Vector3 LocalCenter => center;
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// The convex flag is ignored, and the collider keeps the base box of half size 0.5
        /// whatever the mesh, unlike Unity, which collides against the mesh itself.
        /// </summary>
        public bool convex { get; set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public Vector3 normal { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static List<Collider> Live() =>
            Engine.components.OfType<Collider>().Where(c => !c.destroyed && c.enabled && !c.outOfPlay && c.gameObject.activeInHierarchy).ToList();

        internal static void Simulate(float dt)
        {
            foreach (var rb in Engine.components.OfType<Rigidbody>().Where(r => !r.destroyed && r.gameObject.activeInHierarchy).ToList())
                rb.Integrate(dt);
            var live = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || ra == rb) continue;
                    if (a.bounds.Intersects(b.bounds)) now.Add((a, b));
                }
            // New pairs get only Enter messages, and only trigger pairs get Exit. There is no
            // OnTriggerStay, OnCollisionStay or OnCollisionExit, all of which Unity sends. A pair
            // stays in contacts while its boxes touch, so Enter fires once per touch.
            foreach (var (a, b) in now.Where(p => !contacts.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else
                {
                    // Sent even when every body in the pair is kinematic, unlike Unity, where a
                    // kinematic body meeting a static or kinematic collider raises no collision
                    // message.
                    Send(a, "OnCollisionEnter", new Collision { collider = b });
                    Send(b, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p)).ToList())
                if ((a.isTrigger || b.isTrigger) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Send(a, "OnTriggerExit", b);
                    Send(b, "OnTriggerExit", a);
                }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (a, b) in now.Where(p => !p.Item1.isTrigger && !p.Item2.isTrigger))
            {
                Separate(a, b);
                Separate(b, a);
            }
        }

        /// <summary>
        /// Pushes a moving body's collider out of a solid one along the axis of least overlap and
        /// stops its motion into it; nothing bounces.
        /// </summary>
        static void Separate(Collider a, Collider b)
        {
            Rigidbody rb = a.attachedRigidbody;
            if (rb == null || rb.isKinematic || rb == b.attachedRigidbody) return;
            Bounds ba = a.bounds, bb = b.bounds;
            int axis = -1;
            float best = float.MaxValue, push = 0;
            for (int k = 0; k < 3; k++)
            {
                float up = bb.max[k] - ba.min[k], down = ba.max[k] - bb.min[k];
                if (up <= 0 || down <= 0) return;
                float least = Math.Min(up, down);
                if (least < best) { best = least; axis = k; push = up < down ? up : -down; }
            }
            Vector3 move = Vector3.zero;
            move[axis] = push;
            rb.position += move;
            Vector3 v = rb.velocity;
            if (v[axis] * push < 0) { v[axis] = 0; rb.velocity = v; }
        }

        static void Send(Collider to, string message, object arg)
        {
            if (!to) return;
            Engine.Call(to.gameObject, message, arg);
            var rb = to.attachedRigidbody;
            if (rb != null && rb.gameObject != to.gameObject) Engine.Call(rb.gameObject, message, arg);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            Vector3 d = direction.normalized;
            foreach (var c in Live())
            {
                Bounds b = c.bounds;
                // A ray that starts inside a box keeps tmin at 0 and hits that box with a zero
                // normal, unlike Unity, whose raycasts miss colliders they start inside. Each hit
                // lowers best, so a later collider replaces it only when nearer. There is no layer
                // mask.
                float tmin = 0, tmax = best;
                bool miss = false;
                Vector3 normal = Vector3.zero;
                for (int k = 0; k < 3 && !miss; k++)
                {
                    if (Math.Abs(d[k]) < 1e-9f) { miss = origin[k] < b.min[k] || origin[k] > b.max[k]; continue; }
                    float t1 = (b.min[k] - origin[k]) / d[k], t2 = (b.max[k] - origin[k]) / d[k];
                    if (Math.Min(t1, t2) > tmin)
                    {
                        tmin = Math.Min(t1, t2);
                        normal = Vector3.zero;
                        normal[k] = -Math.Sign(d[k]);
                    }
                    tmax = Math.Min(tmax, Math.Max(t1, t2));
                    miss = tmin > tmax;
                }
                if (miss) continue;
                best = tmin;
                found = true;
                hit = new RaycastHit { collider = c, normal = normal };
            }
            return found;
        }
    }
}
