// Stand-in for UnityEngine (Unity engine): rigid bodies and colliders, no solver.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool isKinematic;
        public float drag;

        private Vector3 force, accel;
        private Vector3? movePos;
        private Quaternion? moveRot;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>
        /// Impulse and VelocityChange change velocity at once, even on a kinematic body, and Force
        /// and Acceleration wait for Step; Unity applies every mode during its next physics step
        /// and ignores forces on kinematic bodies.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Impulse: velocity += f / mass; break;
                case ForceMode.VelocityChange: velocity += f; break;
                case ForceMode.Force: force += f; break;
                default: accel += f; break;
            }
        }

        public void MovePosition(Vector3 p) => movePos = p;
        public void MoveRotation(Quaternion q) => moveRot = q;

        internal void Step(float dt)
        {
            if (movePos.HasValue) transform.position = movePos.Value;
            if (moveRot.HasValue) transform.rotation = moveRot.Value;
            movePos = null; moveRot = null;
            if (!isKinematic)
            {
                if (useGravity) velocity += Physics.gravity * dt;
                velocity += (force / mass + accel) * dt;
                velocity *= Math.Max(0f, 1f - drag * dt);
                transform.position += velocity * dt;
            }
            force = accel = default;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        private int id;
        private static int nextId;

        public Rigidbody attachedRigidbody => gameObject.GetComponentInParent<Rigidbody>();

        internal int Id => id != 0 ? id : (id = ++nextId);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
        public Collider collider;
        public GameObject gameObject;
        public Rigidbody rigidbody;
    }

    public static class LayerMask
    {
        private static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static int NameToLayer(string name)
        {
            if (name == null) return -1;
            if (layers.TryGetValue(name, out int l)) return l;
            // An unknown name gets the next free layer here (8, 9, ... up to 31); Unity returns -1
            // for a layer that is not defined in its settings.
            return layers.Count > 28 ? -1 : (layers[name] = layers.Count + 3); // 5 built-ins, then 8, 9, ...
        }

        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (string n in names) if (NameToLayer(n) is int l && l >= 0) mask |= 1 << l;
            return mask;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        private class Pair { public Collider a, b; public Rigidbody ra, rb; public bool trigger; public Vector3 point; }

        private static Dictionary<long, Pair> pairs = new Dictionary<long, Pair>();
        private static readonly HashSet<long> ignored = new HashSet<long>();

        internal static void HostReset()
        {
            pairs.Clear();
            ignored.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true)
        {
            if (a is null || b is null) return;
            if (ignore) ignored.Add(Key(a, b));
            else ignored.Remove(Key(a, b));
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hit = default;
            Vector3 o = ray.origin, d = ray.direction;
            d = d / (float)Math.Sqrt(Dot(d, d)); // a zero direction gives NaN: no hit
            float best = float.PositiveInfinity;
            foreach (Collider c in Cols(layerMask))
            {
                Geo(c, out Vector3 p, out Vector3 h, out float r);
                float t = r > 0f ? RaySphere(o, d, p, r) : RayBox(o, d, p, h);
                if (t >= 0f && t <= maxDistance && t < best)
                {
                    best = t;
                    hit = new RaycastHit { point = o + d * t, distance = t, collider = c, transform = c.transform };
                }
            }
            return best < float.PositiveInfinity;
        }

        public static Collider[] OverlapSphere(Vector3 center, float radius, int layerMask = ~0)
        {
            return Cols(layerMask).FindAll(c =>
            {
                Geo(c, out Vector3 p, out Vector3 h, out float r);
                Vector3 d = Clamp(center, p, h) - center;
                float reach = radius + r;
                return Dot(d, d) <= reach * reach;
            }).ToArray();
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody body in new List<Rigidbody>(Host.All<Rigidbody>()))
                if (body != null && body.gameObject.activeInHierarchy) body.Step(dt);
            var cols = Cols(~0);
            var now = new Dictionary<long, Pair>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if (ReferenceEquals(ra, rb)) continue; // both none, or one body
                    long key = Key(a, b);
                    if (ignored.Contains(key) || !Overlap(a, b, out Vector3 point)) continue;
                    now[key] = new Pair { a = a, b = b, ra = ra, rb = rb, trigger = a.isTrigger || b.isTrigger, point = point };
                }
            }
            var sends = new List<(Pair, string)>();
            foreach (var kv in now)
            {
                bool had = pairs.TryGetValue(kv.Key, out Pair old) && old.trigger == kv.Value.trigger;
                // A collision only ever gets OnCollisionEnter here; Unity also sends
                // OnCollisionStay while the contact lasts and OnCollisionExit when it ends.
                if (kv.Value.trigger) sends.Add((kv.Value, had ? "OnTriggerStay" : "OnTriggerEnter"));
                else if (!had) sends.Add((kv.Value, "OnCollisionEnter"));
            }
            foreach (var kv in pairs)
            {
                Pair p = kv.Value;
                if (p.trigger && !now.ContainsKey(kv.Key) && Live(p.a) && Live(p.b)) // also when newly ignored
                    sends.Add((p, "OnTriggerExit"));
            }
            pairs = now;
            foreach (var (p, msg) in sends)
            {
                bool hit = !p.trigger;
                Send(p.a, p.ra, msg, hit ? Hit(p.b, p.rb, p.point) : p.b);
                Send(p.b, p.rb, msg, hit ? Hit(p.a, p.ra, p.point) : p.a);
            }
        }

        private static object Hit(Collider other, Rigidbody body, Vector3 point) => new Collision
        {
            collider = other, gameObject = other.gameObject, rigidbody = body,
            contacts = new[] { new ContactPoint { point = point } }
        };

        private static void Send(Collider self, Rigidbody body, string msg, object arg)
        {
            GameObject go = self == null ? null : self.gameObject, bo = body == null ? null : body.gameObject;
            if (go == null) return;
            go.SendMessage(msg, arg);
            if (bo != null && !ReferenceEquals(bo, go)) bo.SendMessage(msg, arg);
        }

        private static bool Live(Collider c) => c != null && c.enabled && c.gameObject != null && c.gameObject.activeInHierarchy;

        private static List<Collider> Cols(int mask)
        {
            var l = new List<Collider>();
            foreach (Collider c in Host.All<Collider>()) if (Live(c) && ((1 << c.gameObject.layer) & mask) != 0) l.Add(c);
            return l;
        }

        private static long Key(Collider a, Collider b)
        {
            long x = a.Id, y = b.Id;
            return x < y ? (x << 32) | y : (y << 32) | x;
        }

        private static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        private static float[] A(Vector3 v) => new[] { v.x, v.y, v.z };

        // sphere: radius r, h = 0; box: r = 0, h = half extents
        private static void Geo(Collider c, out Vector3 p, out Vector3 h, out float r)
        {
            // Only position and lossyScale are read, so a box stays axis-aligned in world space
            // with no center offset; in Unity a BoxCollider turns with its transform and has a
            // center.
            p = c.transform.position;
            Vector3 s = c.transform.lossyScale;
            h = default;
            r = 0f;
            if (c is SphereCollider sc)
                r = sc.radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            else if (c is BoxCollider bc)
                h = new Vector3(Math.Abs(bc.size.x * s.x) / 2f, Math.Abs(bc.size.y * s.y) / 2f, Math.Abs(bc.size.z * s.z) / 2f);
        }

        private static Vector3 Clamp(Vector3 v, Vector3 c, Vector3 h) => new Vector3(Math.Clamp(v.x, c.x - h.x, c.x + h.x),
            Math.Clamp(v.y, c.y - h.y, c.y + h.y), Math.Clamp(v.z, c.z - h.z, c.z + h.z));

        // closest points of the two boxes (a sphere is a point box), axis by axis, then the radii
        private static bool Overlap(Collider a, Collider b, out Vector3 point)
        {
            Geo(a, out Vector3 pa, out Vector3 ha, out float ra);
            Geo(b, out Vector3 pb, out Vector3 hb, out float rb);
            float[] ca = A(pa), cb = A(pb), ea = A(ha), eb = A(hb), qa = new float[3], qb = new float[3];
            for (int i = 0; i < 3; i++)
            {
                float a0 = ca[i] - ea[i], a1 = ca[i] + ea[i], b0 = cb[i] - eb[i], b1 = cb[i] + eb[i];
                float lo = Math.Max(a0, b0), hi = Math.Min(a1, b1);
                qa[i] = lo <= hi ? (lo + hi) / 2f : a1 < b0 ? a1 : a0;
                qb[i] = lo <= hi ? qa[i] : a1 < b0 ? b0 : b1;
            }
            Vector3 u = new Vector3(qa[0], qa[1], qa[2]), w = new Vector3(qb[0], qb[1], qb[2]), d = w - u;
            float len = (float)Math.Sqrt(Dot(d, d));
            point = len > 1e-6f ? (u + d * (ra / len) + w - d * (rb / len)) * 0.5f : (u + w) * 0.5f;
            return len <= ra + rb;
        }

        private static float RaySphere(Vector3 o, Vector3 d, Vector3 c, float r)
        {
            Vector3 m = o - c;
            float b = Dot(m, d), cc = Dot(m, m) - r * r;
            if (cc < 0f || (b > 0f && cc >= 0f)) return -1f;
            float disc = b * b - cc;
            return disc < 0f ? -1f : Math.Max(0f, -b - (float)Math.Sqrt(disc));
        }

        private static float RayBox(Vector3 o, Vector3 d, Vector3 c, Vector3 h)
        {
            float[] oo = A(o - c), dd = A(d), hh = A(h);
            float tmin = 0f, tmax = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                inside &= Math.Abs(oo[i]) < hh[i];
                float t1 = (-hh[i] - oo[i]) / dd[i], t2 = (hh[i] - oo[i]) / dd[i]; // d = 0 gives +-inf or NaN
                if (float.IsNaN(t1) || float.IsNaN(t2)) continue; // along a face plane: counts as inside the slab
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            return inside || tmin > tmax ? -1f : tmin;
        }
    }
}
