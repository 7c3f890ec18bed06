// Stand-in for UnityEngine.Collider(s), Rigidbody, Physics, RaycastHit (Unity 4 engine): AABB triggers and raycasts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_parent)
                {
                    Rigidbody rb = t.m_go.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        public Bounds bounds { get { return WorldBounds(); } }
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        // World AABB of a local box (center, half size) under this transform.
        protected Bounds BoxBounds(Vector3 center, Vector3 half)
        {
            Transform t = transform;
            Vector3 s = t.lossyScale;
            Quaternion r = t.rotation;
            Vector3 ax = r * new Vector3(half.x * Math.Abs(s.x), 0, 0);
            Vector3 ay = r * new Vector3(0, half.y * Math.Abs(s.y), 0);
            Vector3 az = r * new Vector3(0, 0, half.z * Math.Abs(s.z));
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.TransformPoint(center), e * 2f);
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            return Physics.HitCollider(this, ray, maxDistance, ref hitInfo);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        internal override Bounds WorldBounds() { return BoxBounds(center, size * 0.5f); }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        internal override Bounds WorldBounds()
        {
            Vector3 s = transform.lossyScale;
            float r = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * r));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;   // 0 = x, 1 = y, 2 = z
        internal override Bounds WorldBounds()
        {
            Vector3 half = new Vector3(radius, radius, radius);
            half[Mathf.Clamp(direction, 0, 2)] = Math.Max(radius, height * 0.5f);
            return BoxBounds(center, half);
        }
    }

    public class MeshCollider : Collider
    {
        public bool convex;
        /// <summary>
        /// Bounds are always a unit box centred on the transform, scaled and rotated with it, since
        /// this stub keeps no mesh; Unity's MeshCollider bounds follow the assigned mesh.
        /// </summary>
        internal override Bounds WorldBounds() { return BoxBounds(Vector3.zero, Vector3.one * 0.5f); }
    }

    // Moves by its velocity when not kinematic; no gravity, no collision response.
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public bool freezeRotation;

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        /// <summary>
        /// Moves the transform at once, whereas Unity's MovePosition applies the move during the
        /// next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) { transform.position = p; }
        public void MoveRotation(Quaternion q) { transform.rotation = q; }
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z), ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force * (Time.fixedDeltaTime / mass); break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }
        public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
        /// <summary>
        /// Sleep and WakeUp do nothing in this stub, so a body never sleeps and Step keeps moving
        /// any non-kinematic body whose velocity is not zero.
        /// </summary>
        public void Sleep() { }
        public void WakeUp() { }
    }

    public struct RaycastHit
    {
        internal Collider m_collider;
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider { get { return m_collider; } }
        public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
        public Rigidbody rigidbody { get { return m_collider != null ? m_collider.attachedRigidbody : null; } }
    }

    public static class Physics
    {
        /// <summary>
        /// Both masks are -1 here, so a default raycast also hits the Ignore Raycast layer, which
        /// Unity's DefaultRaycastLayers leaves out.
        /// </summary>
        public const int DefaultRaycastLayers = -1;
        public const int AllLayers = -1;
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);

        // ---- raycasts (against the colliders' world bounds; hits triggers too, as Unity 4 does) ----
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Cast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask); }
        public static bool Raycast(Ray ray) { RaycastHit h; return Cast(ray.origin, ray.direction, out h, float.PositiveInfinity, -1); }
        public static bool Raycast(Ray ray, float maxDistance) { RaycastHit h; return Cast(ray.origin, ray.direction, out h, maxDistance, -1); }
        public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit h; return Cast(ray.origin, ray.direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Cast(origin, direction, out h, float.PositiveInfinity, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Cast(origin, direction, out h, maxDistance, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Cast(origin, direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Cast(origin, direction, out hitInfo, float.PositiveInfinity, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Cast(origin, direction, out hitInfo, maxDistance, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Cast(origin, direction, out hitInfo, maxDistance, layerMask); }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (ray.direction.sqrMagnitude == 0) return hits.ToArray();
            foreach (Collider c in Candidates())
            {
                if ((layerMask & (1 << c.m_go.layer)) == 0) continue;
                RaycastHit h = new RaycastHit();
                if (HitCollider(c, ray, maxDistance, ref h)) hits.Add(h);
            }
            // Hits come back nearest first, whereas Unity's RaycastAll gives them in no set order.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            if (direction.sqrMagnitude < 1e-12f) return false;
            Ray ray = new Ray(origin, direction);
            bool any = false;
            foreach (Collider c in Candidates())
            {
                if ((layerMask & (1 << c.m_go.layer)) == 0) continue;
                RaycastHit h = new RaycastHit();
                if (HitCollider(c, ray, maxDistance, ref h) && (!any || h.distance < hitInfo.distance)) { hitInfo = h; any = true; }
            }
            return any;
        }

        internal static bool HitCollider(Collider c, Ray ray, float maxDistance, ref RaycastHit hit)
        {
            Bounds b = c.WorldBounds();
            float d;
            if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d) || d > maxDistance) return false;
            hit.m_collider = c;
            hit.distance = d;
            hit.point = ray.GetPoint(d);
            // The normal is the axis direction of the bounds face nearest the hit point; for
            // example, a hit at x equal to max.x gives (1, 0, 0). Unity reports the collider's
            // true surface normal instead.
            Vector3 n = Vector3.zero, lo = b.min, hi = b.max;
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float dl = Math.Abs(hit.point[i] - lo[i]), dh = Math.Abs(hit.point[i] - hi[i]);
                if (dl < best) { best = dl; n = Vector3.zero; n[i] = -1; }
                if (dh < best) { best = dh; n = Vector3.zero; n[i] = 1; }
            }
            hit.normal = n;
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            List<Collider> r = new List<Collider>();
            foreach (Collider c in Candidates())
            {
                if ((layerMask & (1 << c.m_go.layer)) == 0) continue;
                Bounds b = c.WorldBounds();
                Vector3 p = Vector3.Max(b.min, Vector3.Min(b.max, position));
                // Tests the sphere against each collider's world bounds box rather than its shape,
                // so it can report colliders that Unity's OverlapSphere would not.
                if ((p - position).sqrMagnitude <= radius * radius) r.Add(c);
            }
            return r.ToArray();
        }

        static List<Collider> Candidates()
        {
            List<Collider> r = new List<Collider>();
            foreach (Collider c in Engine.s_colliders)
                if (!c.m_destroyed && c.enabled && c.m_go.Live) r.Add(c);
            return r;
        }

        // ---- simulation ----
        internal static void Step(float dt)
        {
            // Only position is integrated. Mass, drag, angularVelocity, angularDrag and
            // freezeRotation have no effect here, unlike in Unity's simulation.
            foreach (Rigidbody rb in Engine.s_bodies)
                if (!rb.m_destroyed && !rb.isKinematic && rb.m_go.Live && rb.velocity.sqrMagnitude > 0)
                    rb.transform.position += rb.velocity * dt;
        }

        static HashSet<long> s_pairs = new HashSet<long>();
        static Dictionary<long, Collider[]> s_pairColliders = new Dictionary<long, Collider[]>();

        internal static void ResetState() { s_pairs.Clear(); s_pairColliders.Clear(); }

        sealed class Entry { public Collider c; public Bounds b; public Rigidbody rb; }

        // OnTriggerEnter (first frame of overlap) / OnTriggerStay (later frames) / OnTriggerExit, for
        // pairs of enabled colliders on active objects where one is a trigger and one has a Rigidbody.
        internal static void SendTriggers()
        {
            List<Entry> list = new List<Entry>();
            foreach (Collider c in Candidates()) list.Add(new Entry { c = c, b = c.WorldBounds(), rb = c.attachedRigidbody });
            list.Sort((a, b) => a.b.min.x.CompareTo(b.b.min.x));
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> enter = new List<Collider[]>(), stay = new List<Collider[]>();
            for (int i = 0; i < list.Count; i++)
            {
                Entry a = list[i];
                float maxX = a.b.max.x;
                for (int j = i + 1; j < list.Count && list[j].b.min.x <= maxX; j++)
                {
                    Entry b = list[j];
                    // Pairs in which neither collider is a trigger are skipped, so no
                    // OnCollisionEnter, OnCollisionStay or OnCollisionExit message is ever sent,
                    // unlike in Unity.
                    if (!a.c.isTrigger && !b.c.isTrigger) continue;
                    if (a.rb == null && b.rb == null) continue;
                    if (a.c.m_go == b.c.m_go || (a.rb != null && a.rb == b.rb)) continue;
                    if (!a.b.Intersects(b.b)) continue;
                    long key = Key(a.c, b.c);
                    now.Add(key);
                    Collider[] pair = new[] { a.c, b.c };
                    if (s_pairs.Contains(key)) stay.Add(pair); else enter.Add(pair);
                    s_pairColliders[key] = pair;
                }
            }
            List<Collider[]> exit = new List<Collider[]>();
            foreach (long key in s_pairs)
                if (!now.Contains(key)) { exit.Add(s_pairColliders[key]); s_pairColliders.Remove(key); }
            s_pairs = now;
            foreach (Collider[] p in enter) SendPair(p, 0);
            foreach (Collider[] p in stay) SendPair(p, 1);
            foreach (Collider[] p in exit) SendPair(p, 2);
        }
        static long Key(Collider a, Collider b)
        {
            int x = Math.Min(a.m_id, b.m_id), y = Math.Max(a.m_id, b.m_id);
            return ((long)x << 32) | (uint)y;
        }
        static void SendPair(Collider[] p, int kind)
        {
            if (p[0].m_destroyed || p[1].m_destroyed) return;
            SendTo(p[0], p[1], kind);
            if (p[0].m_destroyed || p[1].m_destroyed) return;
            SendTo(p[1], p[0], kind);
        }
        // To the collider's object and, if different, to its Rigidbody's object (Unity's rule).
        static void SendTo(Collider self, Collider other, int kind)
        {
            GameObject go = self.m_go;
            Rigidbody rb = self.attachedRigidbody;
            Deliver(go, other, kind);
            if (rb != null && rb.m_go != go && !rb.m_destroyed) Deliver(rb.m_go, other, kind);
        }
        static void Deliver(GameObject go, Collider other, int kind)
        {
            foreach (Component c in go.m_comps.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_destroyed || other.m_destroyed) continue;
                Engine.ScriptInfo si = Engine.Info(mb);
                Engine.Message(mb, kind == 0 ? si.OnTriggerEnter : kind == 1 ? si.OnTriggerStay : si.OnTriggerExit, other);
            }
        }
    }
}
