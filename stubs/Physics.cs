// Stand-in for Unity's physics (colliders, Rigidbody, Physics queries), written from the game's calls: queries are answered from the colliders' world bounds; the physics step only moves bodies by their velocity and gravity, rests them on what they fall onto, and keeps the host's lasting trigger contacts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force,
        Acceleration,
        Impulse,
        VelocityChange
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
    }

    /// <summary>
    /// Base of all colliders. Its world bounds are the axis-aligned box around its local shape,
    /// placed by the transform's world position, rotation and scale.
    /// </summary>
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        public Bounds bounds
        {
            get
            {
                Vector3 min;
                Vector3 max;
                GetWorldMinMax(out min, out max);
                Vector3 size = new Vector3(max.x - min.x, max.y - min.y, max.z - min.z);
                Vector3 center = new Vector3((min.x + max.x) * 0.5f, (min.y + max.y) * 0.5f, (min.z + max.z) * 0.5f);
                return new Bounds(center, size);
            }
        }

        /// <summary>The shape's local box (before the transform), as its two corners.</summary>
        protected virtual void GetLocalMinMax(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(-0.5f, -0.5f, -0.5f);
            max = new Vector3(0.5f, 0.5f, 0.5f);
        }

        internal void GetWorldMinMax(out Vector3 min, out Vector3 max)
        {
            Vector3 localMin;
            Vector3 localMax;
            GetLocalMinMax(out localMin, out localMax);

            Vector3 position = transform.position;
            Quaternion rotation = transform.rotation;
            Vector3 scale = transform.lossyScale;

            min = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            max = new Vector3(float.NegativeInfinity, float.NegativeInfinity, float.NegativeInfinity);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3(
                    ((i & 1) == 0 ? localMin.x : localMax.x) * scale.x,
                    ((i & 2) == 0 ? localMin.y : localMax.y) * scale.y,
                    ((i & 4) == 0 ? localMin.z : localMax.z) * scale.z);
                Vector3 world = position + rotation * corner;
                min = new Vector3(Math.Min(min.x, world.x), Math.Min(min.y, world.y), Math.Min(min.z, world.z));
                max = new Vector3(Math.Max(max.x, world.x), Math.Max(max.y, world.y), Math.Max(max.z, world.z));
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = new Vector3(0f, 0f, 0f);
        public Vector3 size = new Vector3(1f, 1f, 1f);

        protected override void GetLocalMinMax(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(center.x - size.x * 0.5f, center.y - size.y * 0.5f, center.z - size.z * 0.5f);
            max = new Vector3(center.x + size.x * 0.5f, center.y + size.y * 0.5f, center.z + size.z * 0.5f);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = new Vector3(0f, 0f, 0f);
        public float radius = 0.5f;

        protected override void GetLocalMinMax(out Vector3 min, out Vector3 max)
        {
            min = new Vector3(center.x - radius, center.y - radius, center.z - radius);
            max = new Vector3(center.x + radius, center.y + radius, center.z + radius);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = new Vector3(0f, 0f, 0f);
        public float radius = 0.5f;
        public float height = 2f;
        // 0 = X axis, 1 = Y axis, 2 = Z axis.
        public int direction = 1;

        protected override void GetLocalMinMax(out Vector3 min, out Vector3 max)
        {
            float half = Math.Max(height * 0.5f, radius);
            Vector3 extents = new Vector3(
                direction == 0 ? half : radius,
                direction == 1 ? half : radius,
                direction == 2 ? half : radius);
            min = center - extents;
            max = center + extents;
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        protected override void GetLocalMinMax(out Vector3 min, out Vector3 max)
        {
            if (sharedMesh == null || sharedMesh.vertices == null || sharedMesh.vertices.Length == 0)
            {
                base.GetLocalMinMax(out min, out max);
                return;
            }
            min = sharedMesh.vertices[0];
            max = sharedMesh.vertices[0];
            foreach (Vector3 v in sharedMesh.vertices)
            {
                min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
            }
        }
    }

    /// <summary>
    /// Keeps its velocity; position and rotation are the transform's. Each physics step moves it
    /// by its velocity (with gravity); the only contact solved is resting on top of a solid
    /// collider it falls onto.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity = new Vector3(0f, 0f, 0f);
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public Quaternion rotation
        {
            set { transform.rotation = value; }
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Impulse:
                    velocity = velocity + force * (1f / mass);
                    break;
                case ForceMode.VelocityChange:
                    velocity = velocity + force;
                    break;
                case ForceMode.Force:
                    velocity = velocity + force * (Time.fixedDeltaTime / mass);
                    break;
                case ForceMode.Acceleration:
                    velocity = velocity + force * Time.fixedDeltaTime;
                    break;
            }
        }

        internal void Step(float dt)
        {
            if (isKinematic)
            {
                return;
            }
            if (useGravity)
            {
                velocity = velocity + Physics.gravity * dt;
            }
            Vector3 move = velocity * dt;
            position = position + move;
            if (move.y >= 0f)
            {
                return;
            }
            // A solid collider of this body that has just sunk through the top of another solid
            // collider is put back on it, and the fall stops.
            foreach (Collider own in GetComponentsInChildren<Collider>())
            {
                if (own.isTrigger || !own.enabled || own.attachedRigidbody != this)
                {
                    continue;
                }
                Vector3 min;
                Vector3 max;
                own.GetWorldMinMax(out min, out max);
                foreach (Collider other in Physics.ActiveColliders())
                {
                    Vector3 otherMin;
                    Vector3 otherMax;
                    other.GetWorldMinMax(out otherMin, out otherMax);
                    if (other.isTrigger || other.attachedRigidbody == this || Physics.GetIgnoreCollision(own, other)
                        || min.x >= otherMax.x || max.x <= otherMin.x || min.z >= otherMax.z || max.z <= otherMin.z
                        || min.y >= otherMax.y || min.y - move.y < otherMax.y - 1e-4f)
                    {
                        continue;
                    }
                    position = position + new Vector3(0f, otherMax.y - min.y, 0f);
                    velocity = new Vector3(velocity.x, 0f, velocity.z);
                    return;
                }
            }
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public int triangleIndex;

        /// <summary>The hit Rigidbody's transform if the collider has one, else the collider's.</summary>
        public Transform transform
        {
            get
            {
                if (collider == null)
                {
                    return null;
                }
                Rigidbody body = collider.attachedRigidbody;
                return body != null ? body.transform : collider.transform;
            }
        }
    }

    /// <summary>
    /// Queries against the world bounds of the enabled colliders on active GameObjects (triggers
    /// included). Ray and sphere casts skip the "Ignore Raycast" layer (2) and, for rays, the
    /// colliders that contain the ray's origin.
    /// </summary>
    public static class Physics
    {
        private const int IgnoreRaycastLayer = 2;

        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private static readonly HashSet<(Collider, Collider)> s_ignored = new HashSet<(Collider, Collider)>();

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (ignore)
            {
                s_ignored.Add((collider1, collider2));
                s_ignored.Add((collider2, collider1));
            }
            else
            {
                s_ignored.Remove((collider1, collider2));
                s_ignored.Remove((collider2, collider1));
            }
        }

        /// <summary>Host-facing: whether contacts between the two colliders are ignored.</summary>
        public static bool GetIgnoreCollision(Collider collider1, Collider collider2)
        {
            return s_ignored.Contains((collider1, collider2));
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance);
            if (hits.Length == 0)
            {
                hitInfo = new RaycastHit();
                return false;
            }
            hitInfo = hits[0];
            return true;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity)
        {
            return Cast(origin, 0f, direction, maxDistance);
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            return Cast(origin, radius, direction, maxDistance);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> result = new List<Collider>();
            foreach (Collider collider in ActiveColliders())
            {
                Vector3 min;
                Vector3 max;
                collider.GetWorldMinMax(out min, out max);
                float dx = Math.Max(min.x - position.x, Math.Max(0f, position.x - max.x));
                float dy = Math.Max(min.y - position.y, Math.Max(0f, position.y - max.y));
                float dz = Math.Max(min.z - position.z, Math.Max(0f, position.z - max.z));
                if (dx * dx + dy * dy + dz * dz <= radius * radius)
                {
                    result.Add(collider);
                }
            }
            return result.ToArray();
        }

        private static readonly List<(GameObject, GameObject)> s_contacts = new List<(GameObject, GameObject)>();

        /// <summary>Host-facing: a trigger contact that lasts: OnTriggerStay to both objects each physics step until it ends.</summary>
        public static void HostBeginContact(GameObject a, GameObject b)
        {
            s_contacts.Add((a, b));
        }

        public static void HostEndContact(GameObject a, GameObject b)
        {
            s_contacts.RemoveAll(c => (c.Item1 == a && c.Item2 == b) || (c.Item1 == b && c.Item2 == a));
        }

        /// <summary>One physics step, after FixedUpdate: the bodies move, then the lasting contacts stay.</summary>
        internal static void Step(float dt)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.Step(dt);
            }
            s_contacts.RemoveAll(c => c.Item1 == null || c.Item2 == null);
            foreach ((GameObject a, GameObject b) in s_contacts.ToList())
            {
                Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
                // A disabled collider touches nothing.
                if (a.activeInHierarchy && b.activeInHierarchy && ca?.enabled != false && cb?.enabled != false)
                {
                    a.SendMessage("OnTriggerStay", cb);
                    b.SendMessage("OnTriggerStay", ca);
                }
            }
        }

        internal static IEnumerable<Collider> ActiveColliders()
        {
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (collider != null && collider.enabled && collider.gameObject.activeInHierarchy)
                {
                    yield return collider;
                }
            }
        }

        /// <summary>
        /// Sweeps a ray (radius 0) or a sphere along the direction: each collider's box is grown
        /// by the radius and tested with the slab method. Hits are sorted by distance.
        /// </summary>
        private static RaycastHit[] Cast(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            float length = direction.magnitude;
            if (length < 1e-8f)
            {
                return new RaycastHit[0];
            }
            Vector3 dir = direction * (1f / length);

            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in ActiveColliders())
            {
                if (collider.gameObject.layer == IgnoreRaycastLayer)
                {
                    continue;
                }
                Vector3 min;
                Vector3 max;
                collider.GetWorldMinMax(out min, out max);
                min = new Vector3(min.x - radius, min.y - radius, min.z - radius);
                max = new Vector3(max.x + radius, max.y + radius, max.z + radius);

                float enter;
                int axis;
                if (!IntersectBox(origin, dir, min, max, out enter, out axis))
                {
                    continue;
                }

                RaycastHit hit = new RaycastHit();
                hit.collider = collider;
                hit.triangleIndex = -1;
                if (enter < 0f)
                {
                    // The origin is inside the box: a ray does not see this collider; a sphere
                    // cast reports it at distance 0, facing back along the sweep.
                    if (radius <= 0f)
                    {
                        continue;
                    }
                    hit.distance = 0f;
                    hit.point = new Vector3(0f, 0f, 0f);
                    hit.normal = -dir;
                }
                else
                {
                    if (enter > maxDistance)
                    {
                        continue;
                    }
                    Vector3 normal = new Vector3(0f, 0f, 0f);
                    if (axis == 0) normal.x = dir.x > 0f ? -1f : 1f;
                    if (axis == 1) normal.y = dir.y > 0f ? -1f : 1f;
                    if (axis == 2) normal.z = dir.z > 0f ? -1f : 1f;
                    hit.distance = enter;
                    hit.normal = normal;
                    hit.point = origin + dir * enter - normal * radius;
                }
                hits.Add(hit);
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        /// <summary>
        /// Slab test of a ray against a box. enter is the distance where the ray enters the box
        /// (negative when the origin is inside), axis the axis of the face it enters by.
        /// </summary>
        private static bool IntersectBox(Vector3 origin, Vector3 dir, Vector3 min, Vector3 max, out float enter, out int axis)
        {
            enter = float.NegativeInfinity;
            axis = -1;
            float exit = float.PositiveInfinity;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            float[] lo = { min.x, min.y, min.z };
            float[] hi = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i];
                float t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                }
                if (t1 > enter)
                {
                    enter = t1;
                    axis = i;
                }
                exit = Math.Min(exit, t2);
                if (enter > exit)
                {
                    return false;
                }
            }
            return exit >= 0f;
        }
    }
}
