// Stand-in for UnityEngine's physics: colliders, Rigidbody, raycasts and trigger messages (Unity is not available here).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // The Rigidbody on this object or the nearest parent, as Unity's compound colliders have it.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    var rb = t.go.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }
        public Bounds bounds { get { return WorldBounds(); } }
        /// <summary>
        /// Any collider other than BoxCollider is a zero-size box at its position here, so it can
        /// only be hit or overlapped at that point, unlike Unity, which uses the collider's real
        /// shape.
        /// </summary>
        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
        internal bool Live { get { return enabled && !destroyed && go != null && !go.isAsset && go.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 extents { get { return size * 0.5f; } set { size = value * 2; } }

        // Axis-aligned world box: centre through the transform, half size scaled (and rotated) by the hierarchy.
        internal override Bounds WorldBounds()
        {
            var t = transform;
            Vector3 h = size * 0.5f;
            Vector3 ax = t.TransformVector(new Vector3(h.x, 0, 0)), ay = t.TransformVector(new Vector3(0, h.y, 0)),
                az = t.TransformVector(new Vector3(0, 0, h.z));
            var e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            return new Bounds(t.TransformPoint(center), e * 2);
        }
    }

    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // mass is 1; Force and Acceleration act over one physics step
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) force = force * Time.fixedDeltaTime;
            velocity += force;
        }
        public void WakeUp() { }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table instead of the project's layer settings as in
        /// Unity.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "", "Role", "AiDetector", "Ground" };
        public static int NameToLayer(string layerName) { return Array.IndexOf(names, layerName ?? "-"); }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, distance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(origin, direction, distance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
            return hits.Length > 0;
        }
        // Hits sorted by distance; a collider the ray starts inside is not hit.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layermask = DefaultRaycastLayers)
        {
            var r = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return r.ToArray();
            foreach (var c in Host.components)
            {
                var col = c as Collider;
                if (col == null || !col.Live || (layermask & (1 << col.go.layer)) == 0) continue;
                // Rays are tested against the axis-aligned world bounds, so a rotated box is hit
                // over a larger region than the oriented box Unity tests.
                var b = col.WorldBounds();
                float t;
                if (Enter(origin, d, b.min, b.max, out t) && t <= distance)
                    r.Add(new RaycastHit { collider = col, distance = t, point = origin + d * t });
            }
            r.Sort((a, b) => a.distance.CompareTo(b.distance));
            return r.ToArray();
        }

        static bool Enter(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float tEnter)
        {
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            bool inside = true;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z, di = i == 0 ? d.x : i == 1 ? d.y : d.z;
                float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                if (oi < lo || oi > hi) inside = false;
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < lo || oi > hi) { tEnter = 0; return false; }
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                tmin = Math.Max(tmin, t1);
                tmax = Math.Min(tmax, t2);
            }
            tEnter = tmin;
            return !inside && tmin <= tmax && tmin >= 0;
        }

        internal static bool Overlaps(BoxCollider a, BoxCollider b) { return Overlaps(a.WorldBounds(), b.WorldBounds()); }
        static bool Overlaps(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        internal static void ResetState() { touching.Clear(); }

        // One physics step: integrate rigidbodies, then send trigger Enter/Stay/Exit.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var c in Host.components.ToArray())
            {
                var rb = c as Rigidbody;
                if (rb == null || rb.destroyed || rb.isKinematic || rb.go.isAsset || !rb.go.activeInHierarchy) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                // Bodies move by velocity alone, with no collision response, drag or rotation, so
                // they pass through solid colliders, unlike Unity.
                if (rb.velocity != Vector3.zero) rb.transform.position += rb.velocity * dt;
            }

            var cols = new List<Collider>();
            var boxes = new List<Bounds>();
            var bodies = new List<Rigidbody>();
            foreach (var c in Host.components)
            {
                var col = c as Collider;
                if (col == null || !col.Live) continue;
                cols.Add(col);
                boxes.Add(col.WorldBounds());
                bodies.Add(col.attachedRigidbody);
            }
            var now = new HashSet<(Collider, Collider)>();
            var events = new List<(Collider, Collider, string)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    // Pairs without a trigger are skipped, so solid colliders never exchange
                    // OnCollision messages as they would in Unity.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (bodies[i] == null && bodies[j] == null) continue;
                    if (bodies[i] != null && bodies[i] == bodies[j]) continue;
                    if (!Overlaps(boxes[i], boxes[j])) continue;
                    var key = a.id < b.id ? (a, b) : (b, a);
                    now.Add(key);
                    events.Add((key.Item1, key.Item2, touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter"));
                }
            foreach (var key in touching)
                if (!now.Contains(key) && key.Item1.Live && key.Item2.Live) events.Add((key.Item1, key.Item2, "OnTriggerExit"));
            touching = now;
            foreach (var e in events)
            {
                if (e.Item3 != "OnTriggerExit" && !(e.Item1.Live && e.Item2.Live)) { now.Remove((e.Item1, e.Item2)); continue; }
                Deliver(e.Item1, e.Item2, e.Item3);
                Deliver(e.Item2, e.Item1, e.Item3);
            }
        }

        // Unity sends a trigger message to the collider's object and to its Rigidbody's object.
        static void Deliver(Collider self, Collider other, string message)
        {
            if (self.destroyed || self.go == null) return;
            self.go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.go != self.go) rb.go.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }
    }
}
