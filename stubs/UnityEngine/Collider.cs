// Part of the plain stand-in for the Unity engine.

namespace UnityEngine
{
	/// <summary>An axis-aligned box given by its center and size.</summary>
	public struct Bounds
	{
		public Vector3 center, size;

		internal Vector3 min => center - size / 2f;
		internal Vector3 max => center + size / 2f;
	}

	/// <summary>A shape for the simple physics; a plain Collider is a point at its transform.</summary>
	public class Collider : Component
	{
		public bool isTrigger { get; set; }

		/// <summary>The world-space axis-aligned box around the shape.</summary>
		public Bounds bounds => GetBounds();

		internal virtual Bounds GetBounds() => Box(Vector3.zero, Vector3.zero);

		/// <summary>The rigidbody on this object or the nearest parent.</summary>
		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; !(t is null); t = t.parent)
					if (t.GetComponent<Rigidbody>() is Rigidbody body && body)
						return body;
				return null;
			}
		}

		/// <summary>The world-space axis-aligned box around a local box.</summary>
		internal Bounds Box(Vector3 center, Vector3 size)
		{
			Quaternion q = transform.rotation;
			Vector3 x = q * new Vector3(size.x, 0f, 0f), y = q * new Vector3(0f, size.y, 0f), z = q * new Vector3(0f, 0f, size.z);
			return new Bounds
			{
				center = transform.position + q * center,
				size = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z)),
			};
		}
	}
}
