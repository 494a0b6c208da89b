// Part of the plain stand-in for the Unity engine.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Simple physics: queries against colliders' bounds, rigidbodies moved by velocity, and enter messages
    /// (OnTriggerEnter / OnCollisionEnter) when a rigidbody's collider starts to overlap another. Not a physics engine.
    /// </summary>
    public static class Physics
    {
        #region Fields
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public const int IgnoreRaycastLayer = 1 << 2;

        static readonly Vector3 DefaultGravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(int, int)> m_overlaps = new HashSet<(int, int)>();
        #endregion

        #region Properties
        public static Vector3 gravity { get; set; } = DefaultGravity;
        #endregion

        #region Raycast
        public static bool Raycast(Vector3 origin, Vector3 direction)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        /// <summary>The nearest collider (in the layer mask) whose bounds the ray enters within maxDistance; rays starting inside a collider ignore it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir.sqrMagnitude == 0f)
                return false;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in LiveColliders())
            {
                if (((1 << c.gameObject.layer) & layerMask) == 0)
                    continue;
                Bounds b = c.bounds;
                if (b.Contains(origin))
                    continue;
                float distance;
                Vector3 normal;
                if (!b.IntersectRay(origin, dir, out distance, out normal) || distance > best)
                    continue;
                best = distance;
                hitInfo = new RaycastHit(origin + dir * distance, normal, distance, c);
                found = true;
            }
            return found;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }
        #endregion

        #region Overlap
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return OverlapSphere(position, radius, AllLayers);
        }

        /// <summary>The colliders (in the layer mask) whose bounds come within radius of the position.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in LiveColliders())
                if (((1 << c.gameObject.layer) & layerMask) != 0 && c.bounds.SqrDistance(position) <= radius * radius)
                    list.Add(c);
            return list.ToArray();
        }
        #endregion

        #region Step
        static List<Collider> LiveColliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in EngineLoop.sceneObjects)
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if (!(col is null) && col.isLive)
                        list.Add(col);
                }
            }
            return list;
        }

        /// <summary>Moves the rigidbodies, then sends enter messages for overlaps that began this step.</summary>
        internal static void Step(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in EngineLoop.sceneObjects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.components)
                        if (c is Rigidbody && Object.IsAlive(c))
                            bodies.Add((Rigidbody)c);
            if (dt > 0f)
                foreach (Rigidbody rb in bodies)
                    rb.Step(dt);

            List<Collider> colliders = LiveColliders();
            Dictionary<Collider, Rigidbody> owners = new Dictionary<Collider, Rigidbody>();
            Dictionary<Collider, Bounds> bounds = new Dictionary<Collider, Bounds>();
            foreach (Collider c in colliders)
            {
                owners[c] = c.attachedRigidbody;
                bounds[c] = c.bounds;
            }

            HashSet<(int, int)> overlaps = new HashSet<(int, int)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            foreach (Collider a in colliders)
            {
                Rigidbody ra = owners[a];
                if (ra is null)
                    continue;
                foreach (Collider b in colliders)
                {
                    if (ReferenceEquals(a, b) || ReferenceEquals(owners[b], ra) || !bounds[a].Intersects(bounds[b]))
                        continue;
                    int ia = a.GetInstanceID(), ib = b.GetInstanceID();
                    (int, int) key = ia < ib ? (ia, ib) : (ib, ia);
                    if (overlaps.Add(key) && !m_overlaps.Contains(key))
                        entered.Add((a, b));
                }
            }
            m_overlaps = overlaps;

            foreach ((Collider a, Collider b) in entered)
            {
                if (!a.isLive || !b.isLive)
                    continue;
                Rigidbody ra = owners[a], rb = owners[b];
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, ra, "OnTriggerEnter", b);
                    Send(b, rb, "OnTriggerEnter", a);
                }
                else if ((!(ra is null) && !ra.isKinematic) || (!(rb is null) && !rb.isKinematic))
                {
                    Vector3 va = ra is null ? Vector3.zero : ra.velocity;
                    Vector3 vb = rb is null ? Vector3.zero : rb.velocity;
                    Send(a, ra, "OnCollisionEnter", new Collision(b, va - vb));
                    Send(b, rb, "OnCollisionEnter", new Collision(a, vb - va));
                }
            }
        }

        static void Send(Collider target, Rigidbody body, string message, object arg)
        {
            Messages.Send(target.gameObject, message, arg);
            if (Object.IsAlive(body) && !ReferenceEquals(body.gameObject, target.gameObject))
                Messages.Send(body.gameObject, message, arg);
        }

        internal static void Reset()
        {
            m_overlaps = new HashSet<(int, int)>();
            gravity = DefaultGravity;
        }
        #endregion
    }
}
