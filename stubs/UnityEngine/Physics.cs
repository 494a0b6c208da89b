// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A half-line from an origin along a direction (kept normalized).</summary>
	public struct Ray
	{
		Vector3 m_direction;

		public Ray(Vector3 origin, Vector3 direction) : this()
		{
			this.origin = origin;
			this.direction = direction;
		}

		public Vector3 origin { get; set; }
		public Vector3 direction { get => m_direction; set => m_direction = value.normalized; }
	}

	/// <summary>What a Physics.Raycast hit.</summary>
	public struct RaycastHit
	{
		internal Collider collider;
		public Vector3 point;
	}

	/// <summary>Simple physics: queries against colliders' bounds, rigidbodies moved by velocity and gravity, and enter
	/// messages (OnTriggerEnter / OnCollisionEnter) when a rigidbody's collider starts to overlap another. Not a physics engine.</summary>
	public static class Physics
	{
		static HashSet<(int, int)> m_overlaps = new HashSet<(int, int)>();

		/// <summary>The nearest collider (in the layer mask, by default all but Ignore Raycast) whose bounds the ray enters
		/// within maxDistance; rays starting inside a collider ignore it.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = ~4)
		{
			hitInfo = new RaycastHit();
			Vector3 dir = direction.normalized;
			foreach (Collider c in Colliders(layerMask))
			{
				Bounds b = c.bounds;
				if (dir.sqrMagnitude > 0f && SqrDistance(b, origin) > 0f && Enter(b, origin, dir, out float distance) && distance <= maxDistance)
				{
					maxDistance = distance;
					hitInfo.point = origin + dir * distance;
					hitInfo.collider = c;
				}
			}
			return !(hitInfo.collider is null);
		}

		/// <summary>The colliders (in the layer mask) whose bounds come within radius of the position.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) =>
			Colliders(layerMask).Where(c => SqrDistance(c.bounds, position) <= radius * radius).ToArray();

		static List<Collider> Colliders(int layerMask) => EngineLoop.sceneObjects.Where(go => (1 << go.layer & layerMask) != 0).SelectMany(go => go.GetComponents<Collider>()).ToList();

		static float SqrDistance(Bounds b, Vector3 p)
		{
			Vector3 lo = b.min, hi = b.max;
			return (new Vector3(Mathf.Clamp(p.x, lo.x, hi.x), Mathf.Clamp(p.y, lo.y, hi.y), Mathf.Clamp(p.z, lo.z, hi.z)) - p).sqrMagnitude;
		}

		/// <summary>Slab test: the distance along the ray at which it enters the box.</summary>
		static bool Enter(Bounds b, Vector3 o, Vector3 d, out float distance)
		{
			float near = 0f, far = float.PositiveInfinity;
			Vector3 lo = b.min, hi = b.max;
			bool Axis(float oi, float di, float low, float high)
			{
				if (Math.Abs(di) < 1e-12f)
					return oi >= low && oi <= high;
				float t1 = (low - oi) / di, t2 = (high - oi) / di;
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
				return near <= far;
			}
			bool hit = Axis(o.x, d.x, lo.x, hi.x) && Axis(o.y, d.y, lo.y, hi.y) && Axis(o.z, d.z, lo.z, hi.z);
			distance = near;
			return hit;
		}

		static bool Intersects(Bounds a, Bounds b) => a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;

		/// <summary>Moves the rigidbodies, then sends enter messages for overlaps that began this step.</summary>
		internal static void Step(float dt)
		{
			if (dt > 0f)
				foreach (Rigidbody rb in EngineLoop.sceneObjects.SelectMany(go => go.GetComponents<Rigidbody>()))
					rb.Step(dt);
			List<Collider> colliders = Colliders(~0);
			Dictionary<Collider, Rigidbody> bodies = colliders.ToDictionary(c => c, c => c.attachedRigidbody);
			Dictionary<Collider, Bounds> bounds = colliders.ToDictionary(c => c, c => c.bounds);
			HashSet<(int, int)> overlaps = new HashSet<(int, int)>();
			List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
			foreach (Collider a in colliders)
				foreach (Collider b in colliders)
				{
					if (bodies[a] is null || a == b || bodies[b] == bodies[a] || !Intersects(bounds[a], bounds[b]))
						continue;
					(int, int) key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
					if (overlaps.Add(key) && !m_overlaps.Contains(key))
						entered.Add((a, b));
				}
			m_overlaps = overlaps;
			foreach ((Collider a, Collider b) in entered)
			{
				Rigidbody ra = bodies[a], rb = bodies[b];
				if (!a || !b || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
					continue;
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, ra, "OnTriggerEnter", b);
					Send(b, rb, "OnTriggerEnter", a);
				}
				else if (ra && !ra.isKinematic || rb && !rb.isKinematic)
				{
					Send(a, ra, "OnCollisionEnter", new Collision(b));
					Send(b, rb, "OnCollisionEnter", new Collision(a));
				}
			}
		}

		static void Send(Collider target, Rigidbody body, string message, object arg)
		{
			Messages.Send(target.gameObject, message, arg);
			if (body && body.gameObject != target.gameObject)
				Messages.Send(body.gameObject, message, arg);
		}

		internal static void Reset() => m_overlaps = new HashSet<(int, int)>();
	}
}
